/*
 * One button per skill: it shows the skill's name, mana cost and image, and on click asks the
 * player controller to activate the skill. Initialize finds the child texts and the Button and
 * hooks the click handler; Init writes into those texts, so it works only after Initialize has
 * run. Dispose unhooks the handler and drops its references.
 */
using ClientFramework.App;
using ClientFramework.UI;
using GameVis.M3W.PlayerControls;
using Games.M3W.Data;
using Games.M3W.Data.Static;
using UnityEngine;
using UnityEngine.UI;

namespace GameVis.M3W.UI {
	public class SkillButton : UIElement {
		public Text nameText;
		public Text manaCostText;
		public SkillType skillType;
		public Button button;

        AppPlayerController _playerController;

		protected override bool Initialize() {
			if (!base.Initialize()) {
				return false;
			}

			nameText = rectTransform.Find("Name").GetComponent<Text>();
			manaCostText = rectTransform.Find("Cost").GetComponent<Text>();
		    button = GetComponent<Button>();
		    button.onClick.AddListener(OnButtonClick);

			return true;
        }

	    void OnButtonClick() {
	        // The controller's player is cast to PlayerView to read the hero's mana; another
	        // player type throws here.
	        var player = (PlayerView) _playerController.player;
	        // Rechecked on click: a cost of 5 with 5 mana activates, with 4 mana nothing happens.
	        if (skillType.manaCost > player.hero.mana)
	            return;
            _playerController.ActivateSkill(skillType);
	    }

	    public void Init(SkillType skillType, AppPlayerController playerController) {
	        this.skillType = skillType;
            _playerController = playerController;

			nameText.text = skillType.name;
			manaCostText.text = skillType.manaCost.ToString();
            // The image is loaded by skill id from "M3W/SkillTypes/Images/".
            var sprite = SpriteCache.Instance.GetSprite("M3W/SkillTypes/Images/" + skillType.id);
            rectTransform.Find("Image").GetComponent<Image>().sprite = sprite;
		}

	    public override void Dispose() {
            if (isDisposed) return;

            nameText = null;
            manaCostText = null;
            
	        if (button != null) {
	            button.onClick.RemoveListener(OnButtonClick);
	            button = null;
	        }

	        skillType = null;
	        _playerController = null;

            base.Dispose();
	    }
	}
}
