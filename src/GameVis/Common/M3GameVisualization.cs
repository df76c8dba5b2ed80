/*
 * Drives the client-side view of a match-3 battle. Initialize builds the battle screen, the board
 * view, the player-view container and the local-player controller. Update then takes one
 * simulation event per frame from the listener and sends it to a handler chosen by the event's
 * runtime type. The VisState value gates this loop: while a finished turn's actions replay through
 * an ActionQueue the state is ShowTurn and events wait, and completion or failure of the queue
 * returns it to Idle. Local input is switched by activating the controller's GameObject, and
 * SendPlayerTurn hands the chosen command back to the simulation.
 */
#region

using System;
using System.Collections.Generic;
using ClientFramework.Battles;
using ClientFramework.UI.Screens;
using ClientFramework.UI.Windows;
using Framework;
using Framework.Common;
using Framework.Common.Tasks;
using Framework.GameCore;
using Framework.GameCore.Data;
using Framework.GameCore.Data.Events;
using Games.Common.Data;
using Games.Common.Data.Actions;
using GameVis.Common.Actions;
using GameVis.Common.PlayerControls;
using GameVis.Common.UI;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace GameVis.Common
{
	public abstract class M3GameVisualization : GameVisualizationBase
	{
		/// <summary>
		/// NotInit is the first member, so _state holds it until a handler assigns another value.
		/// Update reacts to two states: PlayerTurn drives the timer and ShowTurn pauses event
		/// handling. Dispose sets Disposed.
		/// </summary>
		public enum VisState
		{
			NotInit,
			Idle,
			PlayerTurn,
			ShowTurn,
			Disposed
		}

		public abstract M3VisSettings settings { get; }

		public override ScreenUIElement screen => battleScreen;

		public M3BattleRules rules { get; protected set; }

		public M3AppPlayerController appPlayerController { get; protected set; }
		public ActionQueue actionQueue { get; private set; }

		/// <summary>
		/// Assigning the current value returns early, so the log line records only real
		/// transitions.
		/// </summary>
		public VisState state
		{
			get { return _state; }
			set
			{
				if (_state == value)
				{
					return;
				}

				_state = value;
				UnityEngine.Debug.Log("VisState=" + _state);
			}
		}

		/// <summary>
		/// A subclass must assign this before Initialize runs; without it Initialize returns false
		/// and nothing is built.
		/// </summary>
		protected IGameSimulation _gameSimulation;
		protected GameEventListener _gameEventListener;

		public M3BattleScreen battleScreen;
		public PlayerViewCollection playerViewCollection;
		public M3BoardView boardView;

		/// <summary>
		/// Built from simulation ticks plus the simulation's timeOffset, and read each frame by
		/// Update to compute the countdown.
		/// </summary>
		private DateTime turnStartTime;
		private VisState _state;

		protected M3GameVisualization()
		{
		}

		protected override bool Initialize()
		{
			if (!base.Initialize())
			{
				return false;
			}

			if (_gameSimulation == null)
			{
				return false;
			}

			// The listener wraps the simulation and is the only event source Update reads from.
			_gameEventListener = new GameEventListener(_gameSimulation);

			battleScreen = ScreenUIElement.Create<M3BattleScreen>(settings.battleScreenPrefabPath, true);

			CreateBoardView();

			var viewGO = new GameObject("PlayerViewCollection");
			playerViewCollection = viewGO.AddComponent<PlayerViewCollection>();

			// The controller's Initialize deactivates its GameObject, so input stays off until a
			// turn of the local player calls ActivatePlayerControls.
			CreateAppPlayerController();

			return true;
		}

		/// <summary>
		/// Called by PlayerViewCollection.Init once per player, so an override changes the view
		/// type for every player.
		/// </summary>
		public virtual M3PlayerView CreatePlayerView(M3PlayerData playerData)
		{
			var playerViewGO = new GameObject("Player " + playerData.id);
			var playerView = playerViewGO.AddComponent<M3PlayerView>();
			playerView.Init(playerData, this);
			return playerView;
		}

		protected abstract void CreateBoardView();


		protected virtual void CreateAppPlayerController()
		{
			var go = new GameObject("AppPlayerController");
			go.transform.SetParent(transform);
			appPlayerController = go.AddComponent<M3AppPlayerController>();
			appPlayerController.Initialize(this);
		}

		/// <summary>
		/// Maps the action's type byte to its view. Any other type throws NotImplementedException,
		/// so a new action type needs a case here or in an override.
		/// </summary>
		public virtual ActionView CreateActionView(GameActionData actionData)
		{
			switch (actionData.type)
			{
			case (byte)GameActionType.Swap:
				return new SwapActionView(actionData, this);
			case (byte)GameActionType.Match:
				return new MatchActionView(actionData, this);
			case (byte)GameActionType.Shift:
				return new ShiftActionView(actionData, this);
			case (byte)GameActionType.Fill:
				return new FillActionView(actionData, this);
			default:
				throw new NotImplementedException();
			}
		}

		protected override void Update()
		{
			if (state == VisState.PlayerTurn)
			{
				// Example with a 30 s limit and 12.4 s elapsed: timeLeft is 17.6, the text shows
				// FormatTime(17) = "17s" and the bar fill is 17.6 / 30 ≈ 0.59. Past the limit, Max
				// clamps timeLeft to 0. If elapsed time is negative, Min caps timeLeft at the
				// limit. With no limit (≤ 0), timeLeft is the elapsed time counting up and the bar
				// is left alone.
				var timePassed = (float)(DateTime.Now - turnStartTime).TotalSeconds;
				var timeLeft = rules.turnTimeLimit <= 0
					? timePassed
					: Mathf.Min(rules.turnTimeLimit,
						Mathf.Max(0, rules.turnTimeLimit - timePassed));
				battleScreen.timerText.text = M3VisUtils.FormatTime((int)timeLeft);
				if (rules.turnTimeLimit > 0)
				{
					battleScreen.playerTurnTimeProgressBar.fillAmount = timeLeft / rules.turnTimeLimit;
				}
			}

			// While actions are being shown, no event is consumed, so a later turn-finished or
			// game-finished event waits until the queue ends.
			if (state == VisState.ShowTurn)
			{
				return;
			}

			if (!_gameEventListener.haveEvents)
			{
				return;
			}

			// Only one event is handled per frame; the rest stay queued for later frames.
			var firstEvent = _gameEventListener.PopEvent();
			if (firstEvent == null)
			{
				// A null event while haveEvents is true is treated as an error.
				throw new Exception();
			}

			if (firstEvent is GameStartedGameEvent)
			{
				HandleGameStartedEvent(firstEvent as GameStartedGameEvent);
			}
			else if (firstEvent is RoundStartedGameEvent)
			{
				HandleRoundStartedEvent(firstEvent as RoundStartedGameEvent);
			}
			else if (firstEvent is PlayerTurnStartedGameEvent)
			{
				HandlePlayerTurnStartedEvent(firstEvent as PlayerTurnStartedGameEvent);
			}
			else if (firstEvent is PlayerTurnFinishedGameEvent)
			{
				HandlePlayerTurnFinishedEvent(firstEvent as PlayerTurnFinishedGameEvent);
			}
			else if (firstEvent is RoundFinishedGameEvent)
			{
				HandleRoundFinishedEvent(firstEvent as RoundFinishedGameEvent);
			}
			else if (firstEvent is GameFinishedGameEvent)
			{
				HandleGameFinishedEvent(firstEvent as GameFinishedGameEvent);
			}
			else
			{
				// Events of any type not listed above stop processing with an exception naming the
				// type.
				throw new Exception("Unknown event " + firstEvent.GetType().Name);
			}
		}

		/// <summary>
		/// Builds every view from the game snapshot. The board is sized before its elements are
		/// placed, and players are created before the local one is looked up by the app user's id.
		/// The rules object is cloned, so later changes on either side do not reach the other.
		/// </summary>
		private void HandleGameStartedEvent(GameStartedGameEvent gameEvent)
		{
			var gameDataBase = (M3GameDataBase)gameEvent.gameData;

			rules = (M3BattleRules)gameDataBase.rules.MakeClone();

			boardView.Init(this, gameDataBase.board.columnCount, gameDataBase.board.rowCount);
			playerViewCollection.Init(gameDataBase.players, this);
			appPlayerController.InitPlayer(playerViewCollection.GetPlayerByUserId(
				ClientFramework.App.ClientApplication.instance.appUser.userId));
			boardView.InitElements(gameDataBase.board.cells);

			boardView.SetDefaultHighlightMode();

			battleScreen.roundNumText.text = "Round " + gameDataBase.roundNum;

			// A snapshot taken mid-turn resumes the timer from the recorded turn start and enables
			// input if the turn belongs to the local player.
			if (gameDataBase.state == GameState.WaitCommands)
			{
				state = VisState.PlayerTurn;
				turnStartTime = new DateTime(gameDataBase.turnStartTime + _gameSimulation.timeOffset);
				var currentPlayer = playerViewCollection.GetPlayer(gameDataBase.currentPlayerId);
				if (currentPlayer.id == appPlayerController.player.id)
				{
					battleScreen.stateText.text = "Your turn";
					ActivatePlayerControls();
				}
				else
				{
					battleScreen.stateText.text = currentPlayer.userName + " turn";
				}
			}
			else
			{
				state = VisState.Idle;
				battleScreen.stateText.text = string.Empty;
			}
			// Events stored with the snapshot are handed back to the listener, so Update handles
			// them on following frames, one per frame.
			if (gameDataBase.roundEvents != null)
			{
				foreach (var roundEvent in gameDataBase.roundEvents)
				{
					_gameEventListener.AddEvent(roundEvent);
				}
			}
		}

		private void HandleRoundStartedEvent(RoundStartedGameEvent gameEvent)
		{
			battleScreen.roundNumText.text = "Round " + gameEvent.roundNum;
			battleScreen.stateText.text = string.Empty;

			playerViewCollection.OnRoundStarted();
		}

		/// <summary>
		/// The highlight mode is reset for every player, but controls are activated only when the
		/// turn belongs to the local player id.
		/// </summary>
		protected virtual void HandlePlayerTurnStartedEvent(PlayerTurnStartedGameEvent gameEvent)
		{
			var playerView = playerViewCollection.GetPlayer(gameEvent.playerId);
			if (playerView.id == appPlayerController.player.id)
			{
				battleScreen.stateText.text = "Your turn";
			}
			else
			{
				battleScreen.stateText.text = playerView.userName + " turn";
			}
			UnityEngine.Debug.Log(playerView.userName + " turn started ");
			// The event timestamp is in simulation ticks; adding timeOffset gives the local start
			// time the countdown measures from.
			turnStartTime = new DateTime(gameEvent.timeStamp + _gameSimulation.timeOffset);

			if (gameEvent.playerId == appPlayerController.player.id)
			{
				boardView.SetDefaultHighlightMode();
				ActivatePlayerControls();
			}
			else
			{
				boardView.SetDefaultHighlightMode();
			}

			state = VisState.PlayerTurn;
		}

		protected virtual void HandlePlayerTurnFinishedEvent(PlayerTurnFinishedGameEvent gameEvent)
		{
			var playerView = playerViewCollection.GetPlayer(gameEvent.playerId);
			playerView.isTurned = true;

			DeactivatePlayerControls();
			// The state must be Idle before ShowTurn, which throws InvalidOperationException in
			// any other state.
			state = VisState.Idle;
			battleScreen.stateText.text = "Waiting";

			var turnResult = (PlayerTurnResult)gameEvent.turnResult;
			UnityEngine.Debug.Log(playerView.userName + " turn finished");
			ShowTurn(turnResult.actionList);
		}

		private void HandleRoundFinishedEvent(RoundFinishedGameEvent gameEvent)
		{
			battleScreen.roundNumText.text = "Round " + gameEvent.roundNum + ".";

			playerViewCollection.OnRoundFinished();
			appPlayerController.OnRoundFinished();
		}

		private void HandleGameFinishedEvent(GameFinishedGameEvent gameEvent)
		{
			DeactivatePlayerControls();

			boardView.SetDefaultHighlightMode();

			var gameResult = gameEvent.gameResult as GameResult;
			var playerView = playerViewCollection.GetPlayer(gameResult.winnerPlayerId);

			// Prepends to the current round text. For example, after RoundFinished with round 3
			// the text is "Round 3.", giving "Player 2 won in round Round 3.".
			battleScreen.roundNumText.text = "Player " + gameResult.winnerPlayerId + " won in round "
			                                 + battleScreen.roundNumText.text;

			battleScreen.stateText.text = "Game finished";
			state = VisState.Idle;

			// The callback passed to MessageWindow raises a clone of the finish event on
			// eventMessenger.
			MessageWindow.Create("Game finished", playerView.userName + " wins\n(" + gameResult.reason + ")",
				() => { eventMessenger.Raise(gameEvent.MakeClone()); });
		}

		/// <summary>
		/// Activating the controller's GameObject triggers its OnEnable, which activates the
		/// default handler and clears any earlier selection.
		/// </summary>
		private void ActivatePlayerControls()
		{
			UnityEngine.Debug.Log("ActivatePlayerControls");
			appPlayerController.gameObject.SetActive(true);
		}

		private void DeactivatePlayerControls()
		{
			UnityEngine.Debug.Log("DeactivatePlayerControls");
			appPlayerController.gameObject.SetActive(false);
		}

		/// <summary>
		/// Stamps the battle id as roomId, then turns input off and moves to Idle before queuing
		/// the command, so the handler cannot send a second one.
		/// </summary>
		public void SendPlayerTurn(GameCommandBase commandData)
		{
			commandData.roomId = _gameSimulation.battleId;
			DeactivatePlayerControls();
			state = VisState.Idle;
			_gameSimulation.AddGameCommand(commandData);
		}

		/// <summary>
		/// Replays a finished turn's actions. A null or empty list leaves the state at Idle.
		/// Otherwise both listeners are attached before HandleActions starts the queue, and
		/// ShowTurn is set afterwards to pause event handling in Update.
		/// </summary>
		protected virtual void ShowTurn(List<GameActionData> actionDataList)
		{
			UnityEngine.Debug.Log("ShowTurn " + DateTime.Now);
			if (state != VisState.Idle)
			{
				throw new InvalidOperationException(state.ToString());
			}

			if (actionDataList == null || actionDataList.Count == 0)
			{
				state = VisState.Idle;
				return;
			}

			actionQueue = new ActionQueue(this);
			actionQueue.eventMessenger.AddListener((int)TaskEventType.TaskComplete, OnActionQueueComplete);
			actionQueue.eventMessenger.AddListener((int)TaskEventType.TaskFailed, OnActionQueueFailed);
			actionQueue.HandleActions(actionDataList);
			state = VisState.ShowTurn;
		}

		/// <summary>
		/// Accepts completion only while the state is ShowTurn with a live queue. Both listeners
		/// are detached before the queue is disposed, so a released queue cannot call back.
		/// </summary>
		protected virtual void OnActionQueueComplete(IEvent @event)
		{
			UnityEngine.Debug.Log("OnActionQueueComplete " + DateTime.Now);
			if (actionQueue == null)
			{
				throw new InvalidOperationException();
			}

			if (state != VisState.ShowTurn)
			{
				throw new InvalidOperationException();
			}

			battleScreen.stateText.text = "Waiting";
			actionQueue.eventMessenger.RemoveListener((int)TaskEventType.TaskComplete, OnActionQueueComplete);
			actionQueue.eventMessenger.RemoveListener((int)TaskEventType.TaskFailed, OnActionQueueFailed);
			actionQueue.Dispose();
			actionQueue = null;

			state = VisState.Idle;
		}

		/// <summary>
		/// The failure path logs the failed task and releases the queue in the same way, without
		/// checking the state. It returns to Idle, so event handling resumes.
		/// </summary>
		private void OnActionQueueFailed(IEvent @event)
		{
			if (actionQueue == null)
			{
				throw new InvalidOperationException();
			}

			var taskEvent = (TaskEvent)@event;
			UnityEngine.Debug.LogError("Task failed: " + taskEvent.task);

			actionQueue.eventMessenger.RemoveListener((int)TaskEventType.TaskComplete, OnActionQueueComplete);
			actionQueue.eventMessenger.RemoveListener((int)TaskEventType.TaskFailed, OnActionQueueFailed);
			actionQueue.Dispose();
			actionQueue = null;

			state = VisState.Idle;
		}

		/// <summary>
		/// Returns early if already disposed. Listeners are removed from the queue before it is
		/// disposed, and the state becomes Disposed just before the base class runs.
		/// </summary>
		public override void Dispose()
		{
			if (isDisposed)
			{
				return;
			}

			if (_gameEventListener != null)
			{
				_gameEventListener.Dispose();
				_gameEventListener = null;
			}

			if (actionQueue != null)
			{
				actionQueue.eventMessenger.RemoveListener((int)TaskEventType.TaskComplete, OnActionQueueComplete);
				actionQueue.eventMessenger.RemoveListener((int)TaskEventType.TaskFailed, OnActionQueueFailed);
				actionQueue.Dispose();
				actionQueue = null;
			}

			if (boardView != null)
			{
				boardView.Dispose();
				boardView = null;
			}

			if (appPlayerController != null)
			{
				appPlayerController.Dispose();
				appPlayerController = null;
			}

			if (playerViewCollection != null)
			{
				playerViewCollection.Dispose();
				playerViewCollection = null;
			}

			if (battleScreen != null)
			{
				battleScreen.Dispose();
				battleScreen = null;
			}


			rules = null;

			_gameSimulation = null;
			state = VisState.Disposed;
			base.Dispose();
		}
	}
}
