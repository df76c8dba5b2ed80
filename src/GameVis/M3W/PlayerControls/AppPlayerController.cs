/*
 * Connects the battle screen's player controls panel to the local player and routes input between
 * a default board handler and at most one skill handler at a time. Initialize attaches the panel.
 * InitPlayer then fills it with the hero's skills, mana and training state, so InitPlayer relies
 * on Initialize having run. ActivateSkill toggles skills: the default handler is switched off
 * while a skill handler runs and switched back on when the same skill is chosen again. Mana and
 * skill availability are refreshed after each round, and OnDisable and Dispose release the current
 * skill handler.
 */
using Games.Common.Data.Commands;
using Games.M3W.Data;
using Games.M3W.Data.Commands;
using Games.M3W.Data.Skills.ApplyData;
using Games.M3W.Data.Static;
using Framework.GameCore.Data;
using GameVis.Common;
using GameVis.Common.PlayerControls;
using GameVis.M3W.PlayerControls.Skills;
using GameVis.M3W.UI;
using System.Linq;
using UnityEngine;

namespace GameVis.M3W.PlayerControls
{
	public class AppPlayerController : M3AppPlayerController
	{
		private PlayerControlsPanel _controlsPanel;
		private SkillPlayerHandlerBase _skillPlayerHandler;

		protected override bool Initialize()
		{
			// If the base setup fails, the panel is never attached and false is passed on, so
			// callers treat the controller as uninitialized.
			if (!base.Initialize()) return false;

			// Find looks up a child named "PlayerControls" under the battle screen transform, and
			// the panel component is added to it at runtime.
			var controlsPanelObject = gameVisualization.battleScreen.rectTransform.Find("PlayerControls").gameObject;
			_controlsPanel = controlsPanelObject.AddComponent<PlayerControlsPanel>();
			_controlsPanel.Init(this);

			return true;
		}

		public override void InitPlayer(M3PlayerView player)
		{
			base.InitPlayer(player);

			var playerView = (PlayerView) player;
			var staticGameData = ((GameVisualization)gameVisualization).staticGameData;
			// Each skill id on the hero is looked up in the static skill table, in the hero's
			// order, so the panel receives full SkillType objects.
			var skillTypes = playerView.hero.skills.Select(skillTypeId => staticGameData.skillTypes[skillTypeId]).ToList();
			_controlsPanel.InitSkills(skillTypes);
			// Availability comes from the current mana before the mana panel is drawn, and both
			// use the same hero values.
			_controlsPanel.UpdateSkillsAvailability(playerView.hero.mana);

			_controlsPanel.manaPanel.SetMana(playerView.hero.mana, playerView.hero.maxMana);

			var rules = (BattleRules) gameVisualization.rules;
			if (rules.training)
			{
				_controlsPanel.SetTrainingMode();
			}
		}

		public override void OnRoundFinished()
		{
			UpdatePlayerMana();
		}

		/// <summary>
		/// The handler lives on its own child GameObject, so ActivateSkill can switch it with
		/// SetActive without touching this controller.
		/// </summary>
		protected override M3DefaultPlayerHandler CreateDefaultPlayerHandler()
		{
			var defaultPlayerHandlerObject = new GameObject("DefaultPlayerHandler");
			defaultPlayerHandlerObject.transform.SetParent(transform);

			var defaultPlayerHandler = defaultPlayerHandlerObject.AddComponent<DefaultPlayerHandler>();
			defaultPlayerHandler.Initialize(this);
			return defaultPlayerHandler;
		}

		protected override void OnDisable()
		{
			// The skill handler is disposed before base.OnDisable, so no skill marks or input
			// handling remain once the controller stops.
			if (_skillPlayerHandler != null)
			{
				_skillPlayerHandler.Dispose();
				_skillPlayerHandler = null;
			}
			base.OnDisable();
		}

		public void OnSurrenderButtonClick()
		{
			// Clicks that arrive while this component is inactive or disabled send nothing.
			if (!isActiveAndEnabled) return;

			var command = new SurrenderGameCommand()
			{
				playerId = player.id
			};
			gameVisualization.SendPlayerTurn(command);
		}

        public void ActivateSkill(SkillType skillType)
		{
			if (!isActiveAndEnabled) return;

			// This is read before disposal so that choosing the skill already active acts as a
			// cancel. Example: activating the same SkillType twice disposes its handler and brings
			// the default handler back, while a different skill replaces the first one.
			bool deactivateSkill = _skillPlayerHandler != null && _skillPlayerHandler.skillType == skillType;
			if (_skillPlayerHandler != null)
			{
				_skillPlayerHandler.Dispose();
				_skillPlayerHandler = null;
			}

			if (deactivateSkill)
			{
				_defaultPlayerHandler.gameObject.SetActive(true);
				return;
			}
			
			// Board swaps are suppressed while a skill handler is running, so the two handlers
			// never both react to the same touch.
			_defaultPlayerHandler.gameObject.SetActive(false);

			// The handler class is chosen by the skill's string id, and each new handler is
			// started right after it is created.
			switch (skillType.id)
			{
				case "DamageOneUnit":
					_skillPlayerHandler = new DamageOneUnitSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHandler.Start();
					break;

				case "DamageArea":
					_skillPlayerHandler = new DamageAreaSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHandler.Start();
					break;

				case "RepaintOneUnit":
					_skillPlayerHandler = new RepaintOneUnitSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHandler.Start();
					break;

				case "PromoteOneUnit":
					_skillPlayerHandler = new PromoteOneUnitSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHandler.Start();
					break;

				case "DefenceLine":
					_skillPlayerHandler = new DefenceLineSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHandler.Start();
					break;

				case "ShieldOneUnit":
					_skillPlayerHandler = new ShieldOneUnitSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHandler.Start();
					break;

				case "StunOneUnit":
					_skillPlayerHandler = new StunOneUnitSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHandler.Start();
					break;

				case "StunRow":
					_skillPlayerHandler = new StunRowSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHandler.Start();
					break;
					
				case "ShieldOneTower":
					_skillPlayerHandler = new ShieldOneTowerSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHandler.Start();
					break;

				case "RepairOneTower":
					_skillPlayerHandler = new RepairOneTowerSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHandler.Start();
					break;

				case "SabotageOneTower":
					_skillPlayerHandler = new SabotageOneTowerSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHandler.Start();
					break;

				case "ShieldAllTowers":
					_skillPlayerHandler = new ShieldAllTowersSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHandler.Start();
					break;

				case "RepairAllTowers":
					_skillPlayerHandler = new RepairAllTowersSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHandler.Start();
					break;

				case "SabotageAllTowers":
					_skillPlayerHandler = new SabotageAllTowersSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHandler.Start();
					break;

			}
		}

		public void UpdatePlayerMana()
		{
			var playerView = (PlayerView) player;

			// OnRoundFinished also calls this, so mana and skill availability follow the hero
			// after each round.
			_controlsPanel.manaPanel.SetMana(playerView.hero.mana, playerView.hero.maxMana);
			_controlsPanel.UpdateSkillsAvailability(playerView.hero.mana);
		}

		public override void Dispose()
		{
			// Repeated calls return early, and child objects are released before base.Dispose.
			if (isDisposed) return;

			if (_skillPlayerHandler != null)
			{
				_skillPlayerHandler.Dispose();
				_skillPlayerHandler = null;
			}

			if (_controlsPanel != null)
			{
				_controlsPanel.Dispose();
				_controlsPanel = null;
			}

			base.Dispose();
		}
	}
}
