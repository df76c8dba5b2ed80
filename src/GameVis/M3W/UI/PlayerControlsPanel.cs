/*
 * Builds the player's in-battle controls: a surrender button, a mana panel and one button per
 * active skill. Init stores the player controller and then finds the child objects, attaching a
 * ManaPanel component to the "Mana" child at run time. InitSkills is called afterwards with the
 * hero's skills, and UpdateSkillsAvailability enables each button from the current mana. Surrender
 * clicks and skill buttons report to the same controller, and Dispose unhooks the click listener
 * and disposes the child panel and buttons.
 */
using System.Collections.Generic;
using ClientFramework;
using ClientFramework.App;
using ClientFramework.UI;
using GameVis.M3W.PlayerControls;
using Games.M3W.Data;
using Games.M3W.Data.Static;
using UnityEngine;
using UnityEngine.UI;

namespace GameVis.M3W.UI {
	public class PlayerControlsPanel : UIElement {
		public Button surrenderButton { get; protected set; }
		public ManaPanel manaPanel { get; protected set; }
		public List<SkillButton> skillButtons { get; protected set; }

		RectTransform _skillsContainer;
        AppPlayerController _playerController;

		public void Init(AppPlayerController playerController) {
			// Stored before Initialize so the controller is in place for the surrender handler and
			// for InitSkills.
			_playerController = playerController;
			Initialize();
		}

		protected override bool Initialize() {
			if (!base.Initialize()) {
				return false;
			}

	        _dontDestroyOnDispose = true;

            surrenderButton = rectTransform.Find("SurrenderButton").GetComponent<Button>();
	        surrenderButton.onClick.AddListener(OnSurrenderButtonClick);

		    var manaPanelGO = rectTransform.Find("Mana").gameObject;
	        // ManaPanel is added as a component rather than created from a prefab, so it is
	        // initialised by hand here.
	        manaPanel = manaPanelGO.AddComponent<ManaPanel>();
            manaPanel.Init();

	        _skillsContainer = rectTransform.Find("Skills").GetComponent<RectTransform>();
            // Created here, so InitSkills, UpdateSkillsAvailability and Dispose all depend on
            // Initialize having run.
            skillButtons = new List<SkillButton>();
			return true;
		}

		public void InitSkills(List<SkillType> heroSkillTypes) {
            foreach (var skillType in heroSkillTypes) {
	            Debug.Log(skillType.id + " " + skillType.active);
	            // Skills with active unset get no button; the rest are shown in the order given.
	            if (!skillType.active)
		            continue;
                var skillButton = Create<SkillButton>("M3W/UI/SkillButton", _skillsContainer);
                skillButton.Init(skillType, _playerController);
	            skillButtons.Add(skillButton);
            }
		}

		public void UpdateSkillsAvailability(int mana) {
			foreach (var skillButton in skillButtons) {
                // A button is clickable only when mana covers the cost: with 4 mana a cost of 4 is
                // enabled and a cost of 5 is not.
                skillButton.button.interactable = mana >= skillButton.skillType.manaCost;
            }
		}

	    public void SetTrainingMode() {
	        // Training mode hides skills and mana and shows the "Hints" child; the surrender
	        // button is left as it was.
	        _skillsContainer.gameObject.SetActive(false);
	        manaPanel.gameObject.SetActive(false);
	        rectTransform.Find("Hints").gameObject.SetActive(true);
	    }

	    void OnSurrenderButtonClick() {
	        _playerController.OnSurrenderButtonClick();
	    }

		public override void Dispose() {
            if (isDisposed) return;

            if (manaPanel != null) {
                manaPanel.Dispose();
                manaPanel = null;
            }

            if (surrenderButton != null) {
                surrenderButton.onClick.RemoveListener(OnSurrenderButtonClick);
                surrenderButton = null;
            }

            foreach (var skillButton in skillButtons) {
                skillButton.Dispose();
            }
            skillButtons.Clear();

            _skillsContainer = null;
	        _playerController = null;

            base.Dispose();
		}
	}
}
