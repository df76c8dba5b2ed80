using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using App;
using ClientFramework.Battles;
using Framework.GameCore.Data;
using Games.Common.Sim;
using GameVis.Common;
using UnityEngine;
using Xunit;

// the game runs on one thread, as in the player: its shared random generator is not for parallel use
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The program, started once per process as the player starts it (the scene and the protobuf bindings are process-wide),
	/// driven through the host's own command handling
	/// </summary>
	public class GameApp
	{
		public Host.Player player { get; private set; }

		public GameApp()
		{
			player = new Host.Player();
			player.Start();
			// Waits up to 10 s of frames until the canvas shows the offline user's name.
			WaitFor(() => Run("show Canvas").Contains("UserName \"Offline user\""), 10);
		}

		public string Run(string command)
		{
			return player.Execute(command);
		}

		// lets frames run until the condition holds
		public void WaitFor(Func<bool> condition, int seconds = 30)
		{
			var watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.Elapsed.TotalSeconds > seconds)
					throw new TimeoutException(Run("show"));
				player.Frame();
			}
		}
	}

	/// <summary>
	/// The battle on the screen: finds cells on the screen and plays the player's part through taps
	/// </summary>
	public class BattleDriver
	{
		private GameApp _app;

		public BattleDriver(GameApp app)
		{
			_app = app;
		}

		public Battle battle { get { return M3WApplication.instance.battleMediator.currentBattle; } }
		public M3GameSimulationBase sim { get { return (M3GameSimulationBase)battle.simulation; } }
		public M3GameVisualization vis { get { return (M3GameVisualization)battle.visualization; } }
		/// <summary>
		/// battle is checked first, so vis is never read without a battle.
		/// </summary>
		public bool myTurn { get { return battle != null && vis.appPlayerController.isActiveAndEnabled; } }

		public string At(CellPoint cell)
		{
			return At(vis.boardView.GetCell(cell).transform.position);
		}

		public static string At(Vector3 position)
		{
			var point = Camera.main.WorldToScreenPoint(position);
			// Screen coordinates are rounded to whole pixels, e.g. (120.6, 40.4) gives "121 40".
			return (int)Math.Round(point.x) + " " + (int)Math.Round(point.y);
		}

		public void Tap(CellPoint cell)
		{
			_app.Run("tap " + At(cell));
		}

		public void Drag(CellPoint from, CellPoint to)
		{
			_app.Run("drag " + At(from) + " " + At(to));
		}

		public void Start(string button)
		{
			_app.Run("click DemoBattles/" + button);
			_app.WaitFor(() => myTurn);
		}

		// the MidGame battle with the hero's mana and skills set, launched as the home screen launches its demo battles
		public void StartWith(int mana, params string[] skills)
		{
			var app = M3WApplication.instance;
			var description = app.homeScreen.demoBattlesConstructor.CreateMidGameDescription();
			var hero = ((Games.M3W.Data.PlayerDescription)description.players[app.appUser.userId]).hero;
			// mana and maxMana both take the given value, and the skills replace the hero's list.
			hero.mana = hero.maxMana = mana;
			hero.skills = skills.ToList();

			var battle = new GameObject("local battle").AddComponent<Battle>();
			var launcher = new GameObject("local battle launcher").AddComponent<ClientFramework.Battles.Launchers.LocalBattleLauncher>();
			launcher.Initialize(description, app.battleMediator,
				b => app.stateMachine.SetState(M3WApplicationStateId.battle, b),
				b => app.stateMachine.SetState(M3WApplicationStateId.readyToBattle));
			launcher.Launch(battle);
			_app.WaitFor(() => myTurn);
		}

		// clicks the Nth skill button, gives the skill its target and waits until the turn comes back
		public void Cast(int button, string target)
		{
			_app.Run("click SkillButton(Clone) " + button);
			if (target != null)
				_app.Run(target);
			// Both waits are needed: waiting only for myTurn could return before the skill was
			// played, while the turn has not yet left the player.
			_app.WaitFor(() => !myTurn);
			_app.WaitFor(() => myTurn);
		}

		public void Surrender()
		{
			_app.Run("click SurrenderButton");
			_app.WaitFor(() => _app.Run("show Canvas").Contains("OkButton"));
			_app.Run("click MessageWindow(Clone)/OkButton");
			// Done when the battle is gone and GoBattleButton is on the canvas.
			_app.WaitFor(() => battle == null && _app.Run("show Canvas").Contains("GoBattleButton"));
		}

		// the player's possible moves on the simulation's board: at least one unit is the player's, as the player's handler wants
		public List<List<Cell>> Moves()
		{
			// Moves touching a stunned unit are dropped, whoever owns it. Mine needs one cell to
			// be the player's.
			return sim.board.LookForPossibleMoves()
				.Where(move => move.Any(Mine))
				.Where(move => move.All(cell => !(cell.element is Games.M3W.Sim.Unit) || !((Games.M3W.Sim.Unit)cell.element).effects.Any(e => e.type.id == "UnitStun")))
				.ToList();
		}

		// the lines (runs of 3 or more in a row or a column) that swapping two cells makes on the simulation's board
		public List<List<CellPoint>> Lines(Cell a, Cell b)
		{
			var colors = new Dictionary<(int, int), Games.Common.Data.ElementColor>();
			// Every cell must hold an element; an empty one throws NullReferenceException.
			for (var x = 0; x < sim.board.columnCount; x++)
				for (var z = 0; z < sim.board.rowCount; z++)
					colors[(x, z)] = sim.board.GetCell(x, z).element.GetColor();
			(colors[(a.column, a.row)], colors[(b.column, b.row)]) = (colors[(b.column, b.row)], colors[(a.column, a.row)]);

			var lines = new List<List<CellPoint>>();
			foreach (var step in new[] { (1, 0), (0, 1) })
				foreach (var start in colors.Keys)
				{
					var before = (start.Item1 - step.Item1, start.Item2 - step.Item2);
					// A run starts only where the previous cell differs, so each run counts once:
					// R R R R gives one line of 4, not two.
					if (colors.ContainsKey(before) && colors[before] == colors[start])
						continue;
					var run = new List<CellPoint>();
					for (var c = start; colors.ContainsKey(c) && colors[c] == colors[start]; c = (c.Item1 + step.Item1, c.Item2 + step.Item2))
						run.Add(new CellPoint(c.Item1, c.Item2));
					if (run.Count >= 3)
						lines.Add(run);
				}
			return lines;
		}

		static bool Mine(Cell cell)
		{
			// Non-unit elements count as the player's; units must belong to player id 1.
			return !(cell.element is Games.M3W.Sim.Unit) || ((Games.M3W.Sim.Unit)cell.element).playerId == 1;
		}

		// taps a move, the player's own unit first, and waits until the turn comes back or the battle ends
		public void Play(List<Cell> move, Action inOpponentsTurn = null)
		{
			var first = Mine(move[0]) ? move[0] : move[1];
			var second = first == move[0] ? move[1] : move[0];
			Tap(new CellPoint(first.column, first.row));
			Tap(new CellPoint(second.column, second.row));
			_app.WaitFor(() => !myTurn);
			// Runs after the turn has left the player, before it comes back.
			if (inOpponentsTurn != null)
				inOpponentsTurn();
			// Waits up to 60 s, and also ends when the battle finishes.
			_app.WaitFor(() => myTurn || _app.Run("show Canvas").Contains("Game finished"), 60);
		}
	}

	/// <summary>
	/// Test classes in the "App" collection share one GameApp instance.
	/// </summary>
	[CollectionDefinition("App")]
	public class AppCollection : ICollectionFixture<GameApp>
	{
	}
}
