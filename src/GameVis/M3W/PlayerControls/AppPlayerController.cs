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
		private SkillPlayerHandlerBase _skillPlayerHadler;

		protected override bool Initialize()
		{
			if (!base.Initialize()) return false;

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
			var skillTypes = playerView.hero.skills.Select(skillTypeId => staticGameData.skillTypes[skillTypeId]).ToList();
			_controlsPanel.InitSkills(skillTypes);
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
			if (_skillPlayerHadler != null)
			{
				_skillPlayerHadler.Dispose();
				_skillPlayerHadler = null;
			}
			base.OnDisable();
		}

		public void OnSurrenderButtonClick()
		{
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

			bool deactivateSkill = _skillPlayerHadler != null && _skillPlayerHadler.skillType == skillType;
			if (_skillPlayerHadler != null)
			{
				_skillPlayerHadler.Dispose();
				_skillPlayerHadler = null;
			}

			if (deactivateSkill)
			{
				_defaultPlayerHandler.gameObject.SetActive(true);
				return;
			}
			
			_defaultPlayerHandler.gameObject.SetActive(false);

			switch (skillType.id)
			{
				case "DamageOneUnit":
					_skillPlayerHadler = new DamageOneUnitSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHadler.Start();
					break;

				case "DamageArea":
					_skillPlayerHadler = new DamageAreaSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHadler.Start();
					break;

				case "RepaintOneUnit":
					_skillPlayerHadler = new RepaintOneUnitSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHadler.Start();
					break;

				case "PromoteOneUnit":
					_skillPlayerHadler = new PromoteOneUnitSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHadler.Start();
					break;

				case "DefenceLine":
					_skillPlayerHadler = new DefenceLineSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHadler.Start();
					break;

				case "ShieldOneUnit":
					_skillPlayerHadler = new ShieldOneUnitSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHadler.Start();
					break;

				case "StunOneUnit":
					_skillPlayerHadler = new StunOneUnitSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHadler.Start();
					break;

				case "StunRow":
					_skillPlayerHadler = new StunRowSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHadler.Start();
					break;
					
				case "ShieldOneTower":
					_skillPlayerHadler = new ShieldOneTowerSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHadler.Start();
					break;

				case "RepairOneTower":
					_skillPlayerHadler = new RepairOneTowerSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHadler.Start();
					break;

				case "SabotageOneTower":
					_skillPlayerHadler = new SabotageOneTowerSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHadler.Start();
					break;

				case "ShieldAllTowers":
					_skillPlayerHadler = new ShieldAllTowersSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHadler.Start();
					break;

				case "RepairAllTowers":
					_skillPlayerHadler = new RepairAllTowersSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHadler.Start();
					break;

				case "SabotageAllTowers":
					_skillPlayerHadler = new SabotageAllTowersSkillPlayerHandler(skillType, (GameVisualization) gameVisualization);
					_skillPlayerHadler.Start();
					break;

			}
		}

		public void UpdatePlayerMana()
		{
			var playerView = (PlayerView) player;

			_controlsPanel.manaPanel.SetMana(playerView.hero.mana, playerView.hero.maxMana);
			_controlsPanel.UpdateSkillsAvailability(playerView.hero.mana);
		}

		public override void Dispose()
		{
			if (isDisposed) return;

			if (_skillPlayerHadler != null)
			{
				_skillPlayerHadler.Dispose();
				_skillPlayerHadler = null;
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
