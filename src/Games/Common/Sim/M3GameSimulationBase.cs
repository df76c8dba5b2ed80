/*
 * Runs a turn-based match-three battle. Initialize creates the players and AI controllers, Start
 * builds the board and opens the first round, and Update, polled by the host, drains queued
 * commands, starts rounds and enforces the turn time limit. Each player takes one turn per round.
 * A swap sets off a cascade of MatchElements, ShiftElements and FillElements until no match
 * remains, and each step records action data and adds its visual seconds, which delays the next
 * turn start. The last snapshot plus the events recorded after Start make up what GetGameData
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Common;
using Framework.GameCore;
using Framework.GameCore.Data;
using Framework.GameCore.Data.Events;
using Framework.Photon.Data.Battle;
using Games.Common.AI;
using Games.Common.Data;
using Games.Common.Data.Actions;
using Games.Common.Data.Commands;

namespace Games.Common.Sim
{
	public abstract class M3GameSimulationBase : IDisposable, IHaveEvents, IGameSimulation, IElementFactory
	{
		/// <summary>
		/// Keyed by ids that Initialize hands out from 1 upward, in the order of the battle
		/// description's players.
		/// </summary>
		protected Dictionary<int, M3Player> _players = new Dictionary<int, M3Player>();
		/// <summary>
		/// NextStep sets this to the current time plus the previous turn's visual time. Update
		/// holds queued commands until it passes and measures the turn time limit from it.
		/// </summary>
		protected DateTime _turnStartTime;
		public M3Player currentPlayerTurn;

		/// <summary>
		/// FIFO queue. Update processes at most one command per call, and StartNewRound discards
		/// whatever is left.
		/// </summary>
		private List<GameCommandBase> _gameCommands = new List<GameCommandBase>();
		/// <summary>
		/// Built by the subclass's CreateGameDataSnapshot. GetGameData clones it, so it must exist
		/// first; Start creates it.
		/// </summary>
		protected M3GameDataBase _gameDataSnapshot;

		/// <summary>
		/// Actions of the turn in progress, with their summed visual seconds in _actionVisTime.
		/// NextStep clears both after turning the sum into the next turn's start delay.
		/// </summary>
		private List<GameActionData> _actionDataList = new List<GameActionData>();
		private float _actionVisTime;

		protected List<GameEventBase> _snapshotEvents = new List<GameEventBase>();

		private List<AIPlayerControllerBase> _aiPlayerControllers = new List<AIPlayerControllerBase>();

		/// <summary>
		/// Elements taken off the board are parked here and disposed only in Dispose, not when they
		/// are removed.
		/// </summary>
		protected List<Element> _freeElements = new List<Element>();
		protected M3GameSimulationBase(string battleId)
		{
			this.battleId = battleId;
			eventMessenger = new EventMessenger();
		}

		public EventMessenger eventMessenger { get; private set; }
		public string battleId { get; private set; }

		public long timeOffset { get { return 0; } }

		public int roundNum { get; protected set; }
		public M3BattleRules rules { get; protected set; }
		public M3Board board { get; protected set; }
		public GameResultBase gameResult { get; protected set; }

		private GameState __state;
		public GameState state
		{
			get
			{
				return __state;
			}
			set
			{
				if (__state == value)
					return;

				__state = value;
				DebugUtils.Log(DebugType.Temp, "GameState=" + __state);
			}
		}

		public bool isDisposed { get { return state == GameState.Disposed; } }

		/// <summary>
		/// Listener attached in Start. It keeps a clone of each GameEventBase raised afterwards and
		/// ignores other event types.
		/// </summary>
		private void OnGameEvent(IEvent e)
		{
			var gameEvent = e as GameEventBase;
			if (gameEvent == null)
				return;

			_snapshotEvents.Add((GameEventBase)gameEvent.MakeClone());
		}

		/// <summary>
		/// Clones the last snapshot and overlays live values: state, round, turn start ticks, and
		/// the current player id, or 0 when there is none. It also adds clones of all recorded
		/// events.
		/// </summary>
		public GameDataBase GetGameData()
		{
			var gameData = (M3GameDataBase)_gameDataSnapshot.MakeClone();
			gameData.state = state;
			gameData.roundNum = roundNum;
			gameData.turnStartTime = _turnStartTime.Ticks;
			gameData.currentPlayerId = currentPlayerTurn != null ? currentPlayerTurn.id : 0;

			gameData.roundEvents = new List<GameEventBase>();
			foreach (var snapshotEvent in _snapshotEvents)
			{
				gameData.roundEvents.Add((GameEventBase)snapshotEvent.MakeClone());
			}

			return gameData;
		}

		/// <summary>
		/// Valid only in CreateBattle, and moves to WaitStart. With two described players the ids
		/// become 1 and 2, and each AI player also gets a controller from the subclass.
		/// </summary>
		public virtual void Initialize(BattleDescriptionBase battleDescription)
		{
			if (state != GameState.CreateBattle)
				throw new InvalidOperationException();

			DebugUtils.Log(DebugType.Temp, "M3GameSimulationBase.Initialize");

			rules = (M3BattleRules)battleDescription.rules.MakeClone();

			var playerId = 1;
			foreach (var playerDescription in battleDescription.players.Values)
			{
				var player = CreatePlayer(playerId, playerDescription);
				_players.Add(playerId, player);

				if (playerDescription.type == PlayerType.AI)
				{
					var aiPlayerController = CreateAIPlayerController(player);
					_aiPlayerControllers.Add(aiPlayerController);
				}

				playerId++;
			}

			state = GameState.WaitStart;
		}

		public void Start()
		{
			if (state != GameState.WaitStart)
			{
				throw new InvalidOperationException(state.ToString());
			}

			roundNum = 0;
			board = CreateBoard();
			InitBoard();

			CreateGameDataSnapshot();
			var gameStarted = new GameStartedGameEvent();
			gameStarted.gameData = GetGameData();
			eventMessenger.Raise(gameStarted);

			// Attached after GameStarted is raised, so that event is not recorded in
			// _snapshotEvents, while later ones are.
			eventMessenger.AddAnyEventListener(OnGameEvent);

			StartNewRound();
		}

		/// <summary>
		/// gameResult must be set first, as the surrender and AFK paths do. Raises GameFinished
		/// with a clone of the result and takes a final snapshot.
		/// </summary>
		public void Finish()
		{
			if (gameResult == null)
				throw new Exception();

			state = GameState.Finished;

			var gameFinished = new GameFinishedGameEvent();
			gameFinished.gameResult = gameResult.MakeClone();
			eventMessenger.Raise(gameFinished);

			CreateGameDataSnapshot();
		}

		/// <summary>
		/// Fills the board, then removes any ready-made matches, shifts and refills without
		/// recording actions. It stops when no match is left or after 1000 passes, even if matches
		/// remain.
		/// </summary>
		protected virtual void InitBoard()
		{
			board.FillCells(true);

			const int maxTries = 1000;
			var tryCount = 0;
			while (true)
			{
				var lines = board.calculator.LookForMatches();
				if (lines.Count == 0)
					break;

				foreach (var line in lines)
				{
					foreach (var cellPoint in line)
					{
						var cell = board.GetCell(cellPoint.x, cellPoint.z);
						if (cell.element == null)
							continue;

						FreeElement(cell.element);
						cell.element = null;
					}
				}

				board.ShiftElements();
				board.FillCells(true);

				tryCount++;
				if (tryCount >= maxTries)
					break;
			}
		}

		/// <summary>
		/// In one call, a processed command can end the round, and the RoundEnd check below then
		/// starts the next round at once.
		/// </summary>
		public void Update()
		{
			var now = DateTime.Now;

			if (state == GameState.ProcessCommand)
			{
				// check busy
				if (now < _turnStartTime)
					return;

				if (_gameCommands.Count > 0)
				{
					var command = _gameCommands[0];
					_gameCommands.RemoveAt(0);

					ProcessGameCommand(command);
				}
				else
				{
					NextStep();
				}
			}

			if (state == GameState.RoundEnd)
			{
				StartNewRound();
			}

			if (state == GameState.WaitCommands && rules.turnTimeLimit > 0)
			{
				// Negative while the previous turn's animations still play, so the limit only
				// counts after they finish.
				var span = now - _turnStartTime;
				if (span.TotalSeconds >= rules.turnTimeLimit)
				{
					currentPlayerTurn.isTurned = true;
					currentPlayerTurn.timeoutSkippedTurns++;

					// Timeouts count up across turns and reset on a skip or swap. Only consecutive
					// timeouts reach maxTimeoutSkipTurns and give the opponent an AFK win.
					if (currentPlayerTurn.timeoutSkippedTurns >= M3Utils.maxTimeoutSkipTurns)
					{
						var opponentPlayerId = M3Utils.GetOpponentPlayerId(currentPlayerTurn.id);

						gameResult = new GameResult
						{
							winnerPlayerId = opponentPlayerId,
							reason = GameResult.EndReason.PlayerAfk,
						};

						Finish();
						return;
					}
					
					FinishPlayerTurn();
					NextStep();
				}
			}
		}

		/// <summary>
		/// Allowed from WaitStart or RoundEnd. Increments roundNum, so the first round is 1, clears
		/// leftover commands, marks every player as not yet turned and hands the turn to the first
		/// of them.
		/// </summary>
		protected virtual void StartNewRound()
		{
			if (state != GameState.WaitStart && state != GameState.RoundEnd)
				throw new InvalidOperationException("state=" + state);

			roundNum++;
			_gameCommands.Clear();

			foreach (var player in _players.Values)
			{
				player.isTurned = false;
			}

			var ev = new RoundStartedGameEvent();
			ev.roundNum = roundNum;
			ev.timeStamp = DateTime.Now.Ticks;
			eventMessenger.Raise(ev);

			UpdateCurrentPlayer();
			NextStep();
		}

		protected virtual void FinishCurrentRound()
		{
			state = GameState.RoundEnd;

			var ev = new RoundFinishedGameEvent();
			ev.roundNum = roundNum;
			eventMessenger.Raise(ev);

			CreateGameDataSnapshot();
		}

		protected abstract void CreateGameDataSnapshot();
		protected abstract M3Board CreateBoard();

		/// <summary>
		/// After the subclass end check, a current player who has already turned is replaced by the
		/// next unturned one, and the step repeats. When no unturned player is left, the round
		/// ends. Otherwise the player gets WaitCommands and a turn start delayed by the actions
		/// just shown.
		/// </summary>
		protected virtual void NextStep()
		{
			if (CheckForEndBattle())
				return;

			DebugUtils.Log(DebugType.Temp, "NextStep " + state);

			var player = currentPlayerTurn;
			if (player.isTurned)
			{
				UpdateCurrentPlayer();

				if (currentPlayerTurn != null)
				{
					NextStep();
					return;
				}

				FinishCurrentRound();
				return;
			}

			state = GameState.WaitCommands;
			// Example: a swap whose actions summed to 1.5 seconds makes the next turn start 1.5
			// seconds from now.
			_turnStartTime = DateTime.Now.AddSeconds(_actionVisTime);
			_actionDataList.Clear();
			_actionVisTime = 0;

			StartPlayerTurn();
		}

		protected abstract bool CheckForEndBattle();

		protected virtual void UpdateCurrentPlayer()
		{
			currentPlayerTurn = _players.Values.FirstOrDefault(player => !player.isTurned);
		}

		/// <summary>
		/// Rejects commands for another battle. A command arriving outside WaitCommands is still
		/// queued and only logged, and it is dropped if a new round starts before it is processed.
		/// </summary>
		public void AddGameCommand(GameCommandBase command)
		{
			if (command.roomId != battleId)
				throw new Exception(command.roomId + " " + command);

			_gameCommands.Add(command);

			if (state == GameState.WaitCommands)
			{
				state = GameState.ProcessCommand;
			}
			else
			{
				DebugUtils.LogWarning(DebugType.Temp, "AddGameCommand state=" + state);
			}
		}

		/// <summary>
		/// Only the current player may act. Skip and Swap use up the turn and reset the timeout
		/// counter. Surrender ends the battle with the opponent as winner and raises no
		/// turn-finished event.
		/// </summary>
		protected virtual void ProcessGameCommand(GameCommandBase command)
		{
			if (state != GameState.ProcessCommand)
				throw new InvalidOperationException("state=" + state);

			if (command.playerId != currentPlayerTurn.id)
				throw new Exception("command.playerId=" + command.playerId + 
					" currentPlayerTurn=" + currentPlayerTurn.id);

			if (command.type == (byte)GameCommandType.SkipTurn)
			{
				if (currentPlayerTurn.isTurned)
					throw new Exception();

				currentPlayerTurn.isTurned = true;
				currentPlayerTurn.timeoutSkippedTurns = 0;
				FinishPlayerTurn();
				NextStep();
			}
			else if (command.type == (byte)GameCommandType.Swap)
			{
				if (currentPlayerTurn.isTurned)
					throw new Exception();

				var swapCommand = (SwapGameCommand)command;
				SwapElements(swapCommand.cells);

				currentPlayerTurn.isTurned = true;
				currentPlayerTurn.timeoutSkippedTurns = 0;
				FinishPlayerTurn();
				NextStep();
			}
			else if (command.type == (byte)GameCommandType.Surrender)
			{
				currentPlayerTurn.isTurned = true;

				var opponentPlayerId = M3Utils.GetOpponentPlayerId(currentPlayerTurn.id);
				gameResult = new GameResult
				{
					winnerPlayerId = opponentPlayerId,
					reason = GameResult.EndReason.PlayerSurrended,
				};
				Finish();
			}
			else
			{
				throw new InvalidOperationException("Unknown command " + command.type);
			}
		}

		protected virtual void StartPlayerTurn()
		{
			var playerTurnStarted = new PlayerTurnStartedGameEvent();
			playerTurnStarted.playerId = currentPlayerTurn.id;
			playerTurnStarted.timeStamp = _turnStartTime.Ticks;
			eventMessenger.Raise(playerTurnStarted);
		}

		/// <summary>
		/// Copies the action list so that the following NextStep can clear _actionDataList without
		/// emptying the event's list. The action objects themselves are shared.
		/// </summary>
		protected virtual void FinishPlayerTurn()
		{
			var turnResult = new PlayerTurnResult();
			turnResult.actionList = new List<GameActionData>(_actionDataList.Count);
			foreach (var actionData in _actionDataList)
			{
				turnResult.actionList.Add(actionData);
			}

			var playerTurnFinished = new PlayerTurnFinishedGameEvent();
			playerTurnFinished.playerId = currentPlayerTurn.id;
			playerTurnFinished.turnResult = turnResult;
			eventMessenger.Raise(playerTurnFinished);
		}

		public M3Player GetPlayer(int playerId)
		{
			return _players[playerId];
		}

		public virtual M3Player CreatePlayer(int playerId, PlayerDescriptionBase playerDescription)
		{
			var player = new M3Player(playerId, playerDescription.userId, playerDescription.userName);
			return player;
		}

		public abstract Element CreateElement(Cell cell, bool initial);

		public void FreeElement(Element element)
		{
			_freeElements.Add(element);
		}

		private void DisposeFreeElements()
		{
			foreach (var element in _freeElements)
			{
				element.Dispose();
			}
			_freeElements.Clear();
		}

		/// <summary>
		/// Every action adds its visual seconds to the delay that NextStep applies to the next turn
		/// start.
		/// </summary>
		public virtual void AddAction(GameActionData actionData, float visTime)
		{
			_actionDataList.Add(actionData);
			_actionVisTime += visTime;
		}


		public abstract AIPlayerControllerBase CreateAIPlayerController(M3Player player);

		//
		// swap
		//
		private void SwapElements(List<CellPoint> cells)
		{
			// The two cells must be orthogonal neighbours. For example, (2,3) and (3,3) give
			// distance 1 and pass, while (2,3) and (3,4) give 2 and are rejected.
			if (cells == null || cells.Count != 2)
				throw new InvalidOperationException("Swap requires two cells");

			var distance = Math.Abs(cells[0].x - cells[1].x) + Math.Abs(cells[0].z - cells[1].z);
			if (distance != 1)
				throw new InvalidOperationException("Swap cells are not adjacent");

			var cell0 = board.GetCell(cells[0].x, cells[0].z);
			var cell1 = board.GetCell(cells[1].x, cells[1].z);

			if (cell0 == null || cell1 == null)
				throw new InvalidOperationException("Swap cells are outside the board");

			board.SwapElements(cell0, cell1);

			var actionData = new SwapActionData
			{
				playerId = currentPlayerTurn.id,
			};

			actionData.cells = new List<CellPoint>();
			foreach (var cell in cells)
			{
				actionData.cells.Add(cell.MakeClone());
			}

			AddAction(actionData, M3Utils.swapTime);

			MatchElements();
		}

		/// <summary>
		/// Scores every found line before clearing any cell, because each line's color is read from
		/// its first cell's element. A cell shared by crossing lines of 3 and 4 counts in both, 7
		/// points by default, but the null check frees it only once. Any match continues the
		/// cascade into ShiftElements.
		/// </summary>
		protected virtual void MatchElements()
		{
			var lines = board.calculator.LookForMatches();

			if (lines.Count == 0)
				return;

			var matchLines = new List<MatchLineData>();
			foreach (var line in lines)
			{
				var score = CalculateMatchPoints(line);
				currentPlayerTurn.score += score;

				var color = board.GetCell(line[0].x, line[0].z).element.GetColor();

				var matchLine = new MatchLineData
				{
					matches = line,
					score = score,
					color = color,
				};

				matchLines.Add(matchLine);
			}

			foreach (var line in lines)
			{
				foreach (var cellPoint in line)
				{
					var cell = board.GetCell(cellPoint.x, cellPoint.z);
					if (cell.element == null)
						continue;
					
					FreeElement(cell.element);
					cell.element = null;
				}
			}

			var matchAction = new MatchActionData
			{
				playerId = currentPlayerTurn.id,
				matches = matchLines,
			};

			AddAction(matchAction, M3Utils.matchTime);

			ShiftElements();
		}

		/// <summary>
		/// Records the board's moves as one ShiftAction. With no moves it goes straight to
		/// FillElements.
		/// </summary>
		public void ShiftElements()
		{
			var lines = board.ShiftElements();

			if (lines.Count == 0)
			{
				FillElements();
				return;
			}

			var maxDist = 0;
			var actionShifts = new List<M3ShiftData>();
			foreach (var line in lines)
			{
				var fromCellPoint = new CellPoint(line[0].column, line[0].row);
				var toCellPoint = new CellPoint(line[1].column, line[1].row);
				maxDist = Math.Max(maxDist, Math.Max(Math.Abs(fromCellPoint.x - toCellPoint.x), Math.Abs(fromCellPoint.z - toCellPoint.z)));

				var shiftData = new M3ShiftData
				{
					from = fromCellPoint,
					to = toCellPoint,
				};

				actionShifts.Add(shiftData);
			}

			var shiftAction = new ShiftActionData
			{
				playerId = currentPlayerTurn.id,
				shifts = actionShifts,
			};

			// Timed by the longest move. For example, falls of 1 and 3 cells give maxDist 3 and a
			// time of (3 + 1) * shiftTimePerCell.
			AddAction(shiftAction, (maxDist + 1) * M3Utils.shiftTimePerCell);

			FillElements();
		}

		/// <summary>
		/// Refills empty cells with non-initial elements and records them keyed by column and row.
		/// MatchElements runs next either way, so the cascade ends only when no new match appears.
		/// </summary>
		private void FillElements()
		{
			var cells = board.FillCells(false);

			if (cells.Count == 0)
			{
				MatchElements();
				return;
			}

			var elements = new Dictionary<CellPoint, ElementData>();
			foreach (var cell in cells)
			{
				elements.Add(new CellPoint(cell.column, cell.row), cell.element.GetData());
			}

			var fillAction = new FillActionData
			{
				playerId = currentPlayerTurn.id,
				elements = elements,
			};

			AddAction(fillAction, M3Utils.fillTime);

			MatchElements();
		}

		/// <summary>
		/// Default scoring is one point per cell, so a line of 5 scores 5.
		/// </summary>
		protected virtual int CalculateMatchPoints(List<CellPoint> line)
		{
			return line.Count;
		}

		/// <summary>
		/// Repeat calls return early. Teardown covers controllers, players and board, then the
		/// parked free elements, then the event messenger's listener and the messenger itself.
		/// </summary>
		public virtual void Dispose()
		{
			if (isDisposed)
				return;

			state = GameState.Disposed;

			_gameCommands.Clear();
			currentPlayerTurn = null;

			foreach (var aiPlayerController in _aiPlayerControllers)
			{
				aiPlayerController.Dispose();
			}
			_aiPlayerControllers.Clear();

			foreach (var player in _players.Values)
			{
				player.Dispose();
			}
			_players.Clear();

			if (board != null)
				board.Dispose();
			board = null;
			_gameDataSnapshot = null;

			_snapshotEvents.Clear();

			DisposeFreeElements();

			if (eventMessenger != null)
			{
				eventMessenger.RemoveAnyEventListener(OnGameEvent);
				eventMessenger.Dispose();
				eventMessenger = null;
			}
		}
	}

	/// <summary>
	/// Per-battle player state: score grows with matches, isTurned marks that the turn was taken
	/// this round, and timeoutSkippedTurns counts consecutive timeouts.
	/// </summary>
	public class M3Player
	{
		public M3Player(int id, string userId, string userName)
		{
			this.id = id;
			this.userId = userId;
			this.userName = userName;
		}

		public int id { get; private set; }
		public string userId { get; private set; }
		public string userName { get; private set; }

		public int score;
		public bool isTurned;
		public int timeoutSkippedTurns;
		public bool isDisposed { get; private set; }

		public virtual M3PlayerData GetData()
		{
			var playerData = new M3PlayerData
			{
				id = id,
				userId = userId,
				userName = userName,
				score = score,
			};
			return playerData;
		}

		public virtual bool IsDefeated()
		{
			return false;
		}

		public virtual void Dispose()
		{
			if (isDisposed)
				return;

			isDisposed = true;
		}
	}
}
