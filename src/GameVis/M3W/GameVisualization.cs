/*
 * M3W game visualization: sets up table, camera, board, player views and player controller, and
 * maps each game action to its action view. When a turn starts, every pending effect on towers and
 * units is marked started; after the turn's actions finish, or when there are none, each started
 * effect loses one turn and is disposed and removed at zero. A flag limits that countdown to once
 * per change of active player, even if several turn-end paths fire.
 */
using ClientFramework.App;
using Framework.GameCore;
using Framework.GameCore.Data;
using Framework.GameCore.Data.Events;
using Games.Common.Data;
using Games.Common.Data.Actions;
using Games.M3W.Data.Static;
using System.Collections.Generic;
using UnityEngine;

namespace GameVis.M3W
{
	public class GameVisualization : GameVis.Common.M3GameVisualization
	{
		public Games.M3W.Data.Static.StaticGameData staticGameData;

		private GameObject _tableGO;
		private PlayerView _currentPlayerTurn;
		/// <summary>
		/// Cleared when the active player changes and set once the countdown has run, so effects
		/// count down at most once per player turn.
		/// </summary>
		private bool _effectsRecalculated = false;

		public GameVisualization() : base() { }

		/// <summary>
		/// Exposes the M3W settings through the common settings property.
		/// </summary>
		public override GameVis.Common.M3VisSettings settings
		{
			get
			{
				return m3wSettings;
			}
		}
		public VisSettings m3wSettings
		{
			get;
			private set;
		}

		public void Initialize(IGameSimulation simulation, StaticGameData staticGameData)
		{
			// A second call throws; settings, static data and simulation are assigned before the
			// base Initialize call.
			if (isInitialized) { throw new System.InvalidOperationException(); }

			m3wSettings = new VisSettings();

			this.staticGameData = staticGameData;

			_gameSimulation = simulation;

			var tablePrefab = PrefabCache.Instance.GetPrefab("M3W/Table");
			_tableGO = GameObject.Instantiate(tablePrefab);

			ClientApplication.instance.cameraController.Setup(m3wSettings.cameraPosition, m3wSettings.cameraRotation, m3wSettings.cameraFov);

			Initialize();
		}

		protected override void CreateBoardView()
		{
			var boardViewGO = new GameObject("BoardView");
			boardView = boardViewGO.AddComponent<GameVis.M3W.BoardView>();
		}

		public override GameVis.Common.M3PlayerView CreatePlayerView(M3PlayerData playerData)
		{
			// Each player view lives on its own new GameObject named after the player id.
			var go = new GameObject("Player " + playerData.id);
			var playerView = go.AddComponent<GameVis.M3W.PlayerView>();
			playerView.Init(playerData, this);
			return playerView;
		}

		protected override void CreateAppPlayerController()
		{
			var go = new GameObject("AppPlayerController");
			go.transform.SetParent(this.transform);
			appPlayerController = go.AddComponent<GameVis.M3W.PlayerControls.AppPlayerController>();
			appPlayerController.Initialize(this);
		}

		public override GameVis.Common.Actions.ActionView CreateActionView(GameActionData actionData)
		{
			// Match, fill and skill actions get M3W views; every other type falls through to the
			// base class.
			switch ((GameActionType)actionData.type)
			{
				case GameActionType.Match:
					return new GameVis.M3W.Actions.MatchAndDamageActionView(actionData, this);
				case GameActionType.AfterMatchFill:
					return new GameVis.Common.Actions.AfterMatchFillActionView(actionData, this);
				case GameActionType.Fill:
					return new GameVis.M3W.Actions.FillFromTowersActionView(actionData, this);
				case GameActionType.ApplySkill:
					return this.GetSkillActionView(actionData);
			}

			return base.CreateActionView(actionData);
		}

		private GameVis.Common.Actions.ActionView GetSkillActionView(GameActionData actionData)
		{
			// The view is chosen by skill id string; an unknown id throws NotSupportedException
			// carrying that id.
			var ad = (Games.M3W.Data.Actions.SkillApplyActionData)actionData;
			switch (ad.skillId)
			{
				case "DamageOneUnit":
					return new M3W.Actions.Skills.DamageOneUnitSkillActionView(actionData, this);
				case "DamageArea":
					return new M3W.Actions.Skills.DamageAreaSkillActionView(actionData, this);
				case "RepaintOneUnit":
					return new M3W.Actions.Skills.RepaintOneUnitSkillActionView(actionData, this);
				case "PromoteOneUnit":
					return new M3W.Actions.Skills.PromoteOneUnitSkillActionView(actionData, this);
				case "DefenceLine":
					return new M3W.Actions.Skills.DefenceLineSkillActionView(actionData, this);
				case "ShieldOneUnit":
					return new M3W.Actions.Skills.ShieldOneUnitSkillActionView(actionData, this);
				case "StunOneUnit":
					return new M3W.Actions.Skills.StunOneUnitSkillActionView(actionData, this);
				case "StunRow":
					return new M3W.Actions.Skills.StunRowSkillActionView(actionData, this);
				case "ShieldOneTower":
					return new M3W.Actions.Skills.ShieldOneTowerSkillActionView(actionData, this);
				case "RepairOneTower":
					return new M3W.Actions.Skills.RepairOneTowerSkillActionView(actionData, this);
				case "SabotageOneTower":
					return new M3W.Actions.Skills.SabotageOneTowerSkillActionView(actionData, this);
				case "ShieldAllTowers":
					return new M3W.Actions.Skills.ShieldAllTowersSkillActionView(actionData, this);
				case "RepairAllTowers":
					return new M3W.Actions.Skills.RepairAllTowersSkillActionView(actionData, this);
				case "SabotageAllTowers":
					return new M3W.Actions.Skills.SabotageAllTowersSkillActionView(actionData, this);
			}

			throw new System.NotSupportedException(ad.skillId);
		}

		protected override void HandlePlayerTurnStartedEvent(PlayerTurnStartedGameEvent gameEvent)
		{
			base.HandlePlayerTurnStartedEvent(gameEvent);

			// Comparing with the previous player lets a repeated start event for the same player
			// keep the flag, so the countdown is not rerun.
			var prevPlayerTurn = _currentPlayerTurn;

			_currentPlayerTurn = (PlayerView)playerViewCollection.GetPlayer(gameEvent.playerId);

			if (_currentPlayerTurn != prevPlayerTurn)
			{
				_effectsRecalculated = false;
			}

			// Effects added during the previous turn begin counting only from this turn.
			foreach (var playerView in playerViewCollection.playerViews.Values)
			{
				foreach (var towerView in ((PlayerView)playerView).towers)
				{
					foreach (var effect in towerView.effects)
					{
						if (!effect.started)
						{
							effect.started = true;
						}
					}
				}
			}

			for (int y = 0; y < boardView.rowCount; y++)
			{
				for (int x = 0; x < boardView.columnCount; x++)
				{
					var unitView = (UnitView)boardView.GetElementOnCell(new CellPoint(x, y));
					foreach (var effect in unitView.effects)
					{
						if (!effect.started)
						{
							effect.started = true;
						}
					}
				}
			}
		}

		private void PostPlayerTurnFinishedEvent()
		{
			if (_effectsRecalculated) { return; }
			_effectsRecalculated = true;

			foreach (var playerView in playerViewCollection.playerViews.Values)
			{
				foreach (var towerView in ((PlayerView)playerView).towers)
				{
					// Example: a started effect with turns 1 drops to 0 and is disposed and
					// removed; i-- then revisits slot i so the effect that shifts into it is not
					// skipped.
					for (int i = 0; i < towerView.effects.Count; i++)
					{
						var e = towerView.effects[i];
						if (!e.started) { continue; }
						e.turns--;

						if (e.turns <= 0)
						{
							e.Dispose();
							towerView.RemoveEffect(e);
							i--;
						}
					}
				}
			}

			for (int y = 0; y < boardView.rowCount; y++)
			{
				for (int x = 0; x < boardView.columnCount; x++)
				{
					var unitView = (UnitView)boardView.GetElementOnCell(new CellPoint(x, y));
					// Same countdown for the effects of the unit on every board cell.
					for (int i = 0; i < unitView.effects.Count; i++)
					{
						var e = unitView.effects[i];
						if (!e.started) { continue; }
						e.turns--;

						if (e.turns <= 0)
						{
							e.Dispose();
							unitView.RemoveEffect(e);
							i--;
						}
					}
				}
			}
		}

		protected override void ShowTurn(List<GameActionData> actionDataList)
		{
			// A turn with no actions still runs the effect countdown and returns to idle without
			// calling the base ShowTurn.
			if (actionDataList == null || actionDataList.Count == 0)
			{
				PostPlayerTurnFinishedEvent();

				state = VisState.Idle;
				return;
			}

			base.ShowTurn(actionDataList);
		}

		protected override void OnActionQueueComplete(Framework.Common.IEvent @event)
		{
			// Effects are counted down before the base completion handling runs.
			PostPlayerTurnFinishedEvent();
			
			base.OnActionQueueComplete(@event);
		}

		public override void Dispose()
		{
			if (isDisposed) { return; }

			// _tableGO is still null if Initialize never ran.
			if (_tableGO != null)
			{
				GameObject.Destroy(_tableGO);
				_tableGO = null;
			}

			staticGameData = null;

			m3wSettings = null;

			_currentPlayerTurn = null;

			base.Dispose();
		}
	}
}
