/*
 * UI tests of the M3W demo battles (Training, MidGame, LateGame) on a board where each row has a
 * tower for each player. Helpers read players from the simulation and the timer from the screen.
 * Damage ranks moves by how many line cells land on rows whose opposing tower still stands, and
 * the tests surrender or finish so the app returns home.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using Framework.GameCore;
using Framework.GameCore.Data;
using Games.Common.Data;
using Games.Common.Sim;
using GameVis.Common;
using Xunit;

namespace Tests
{
	[Collection("App")]
	public class M3WBattleTests
	{
		private GameApp _app;
		private BattleDriver _battle;

		public M3WBattleTests(GameApp app)
		{
			_app = app;
			_battle = new BattleDriver(app);
		}

		static int Count(string text, string pattern)
		{
			// Without Multiline the patterns match anywhere in the text.
			return Regex.Matches(text, pattern).Count;
		}

		Games.M3W.Sim.Player Player(int id)
		{
			return (Games.M3W.Sim.Player)_battle.sim.GetPlayer(id);
		}

		// opponent's live towers that the lines of a move would hit
		int Damage(List<Cell> move)
		{
			// Each line cell counts once for its row z if player 2's tower on that row still has
			// health. A horizontal line of three on a row with a live tower gives 3.
			return _battle.Lines(move[0], move[1]).SelectMany(line => line).Count(c => Player(2).towers[c.z].health > 0);
		}

		int Seconds()
		{
			// A timer text such as "27s" gives 27.
			return int.Parse(Regex.Match(_app.Run("show BattleScreen(Clone)/Timer"), "Text \"(\\d+)s\"").Groups[1].Value);
		}

		[Fact]
		public void TrainingIsWonByDestroyingTheTowersAndReturnsHome()
		{
			_battle.Start("Training");
			var screen = _app.Run("show Canvas");
			Assert.Contains("RoundNum \"Round 1\"", screen);
			Assert.Contains("State \"Your turn\"", screen);
			// Ten health labels of 10 are five towers per side, which gives player 2 the total of
			// 50 checked after the first move.
			Assert.Equal(10, Count(screen, "Health \"10\""));
			// 40 units fill the board: 8 columns by 5 rows.
			Assert.Equal(40, Count(_app.Run("show BoardView"), @"(Pawn|Bishop|Knight) \d \d @"));
			Assert.Equal(0, _battle.vis.rules.turnTimeLimit);
			Assert.DoesNotContain("SkillButton", screen);

			// five idle seconds: a hint flashes a possible move
			Assert.DoesNotContain("CellMark", _app.Run("show"));
			// The wait runs past five idle seconds, so a hint mark has time to appear.
			_app.Run("wait 5.5");
			Assert.Contains("CellMark", _app.Run("show"));

			// The move that hits the most standing towers is played first.
			var move = _battle.Moves().OrderByDescending(Damage).First();
			_battle.Play(move);
			Assert.True(Player(2).towers.Sum(t => t.health) < 50);
			// every standing tower shows its health; a destroyed one shows none
			var shown = Regex.Matches(_app.Run("show Canvas"), "Health \"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value));
			var standing = Player(1).towers.Concat(Player(2).towers).Select(t => t.health).Where(h => h > 0);
			// The health values are compared as sorted lists, so the order of labels on the screen
			// does not matter.
			Assert.Equal(standing.OrderBy(h => h), shown.OrderBy(h => h));
			Assert.Equal(40, Count(_app.Run("show BoardView"), @"(Pawn|Bishop|Knight) \d \d @"));

			// Each Play waits for the AI's turn to end, and the loop stops once the screen reports
			// the game as finished.
			while (!_app.Run("show Canvas").Contains("Game finished"))
				_battle.Play(_battle.Moves().OrderByDescending(Damage).First());

			Assert.All(Player(2).towers, t => Assert.Equal(0, t.health));
			Assert.Contains("Offline user wins\n(Domination)", _app.Run("show Canvas"));
			_app.Run("click MessageWindow(Clone)/OkButton");
			_app.WaitFor(() => _app.Run("show Canvas").Contains("GoBattleButton"));
			Assert.DoesNotContain("BattleScreen", _app.Run("show Canvas"));
		}

		[Fact]
		public void SwapWithoutALineIsRefusedAndOpponentUnitsCannotBeSelected()
		{
			_battle.Start("Training");
			var sim = _battle.sim;
			// x 0 to 2 and z 0 to 4 keep both cells of each pair in the player's columns.
			var own = Enumerable.Range(0, 3).SelectMany(x => Enumerable.Range(0, 5).Select(z => sim.board.GetCell(x, z)));
			var pair = own.Select(c => new List<Cell> { c, sim.board.GetCell(c.column + 1, c.row) })
				.First(p => p[0].element.GetColor() != p[1].element.GetColor() && !sim.board.LookForPossibleMoves().Any(m => m.Contains(p[0]) && m.Contains(p[1])));
			var first = _battle.vis.boardView.GetElementOnCell(new CellPoint(pair[0].column, pair[0].row));
			var home = first.transform.position;

			_battle.Tap(new CellPoint(pair[0].column, pair[0].row));
			_battle.Tap(new CellPoint(pair[1].column, pair[1].row));
			Assert.NotEqual(home, first.transform.position);
			_app.Run("wait 0.5");
			Assert.Equal(home, first.transform.position);
			Assert.Equal(GameState.WaitCommands, sim.state);
			Assert.Equal(1, sim.currentPlayerTurn.id);

			// (7,0) is an opponent's cell. Tapping it must place no mark there; the mark's
			// position prints as "(x, y)".
			var opponentCell = new CellPoint(7, 0);
			_battle.Tap(opponentCell);
			Assert.DoesNotContain("CellMark(Clone) @ (" + _battle.At(opponentCell).Replace(" ", ", ") + ")", _app.Run("show"));
			_battle.Surrender();
		}

		[Fact]
		public void MidGameTimerAiMovesAndManaPerRound()
		{
			_battle.Start("MidGame");
			Assert.Equal(30, _battle.vis.rules.turnTimeLimit);
			_app.Run("wait 0.2");
			var left = Seconds();
			Assert.InRange(left, 25, 30);
			_app.Run("wait 1.2");
			// The timer counts down while the player is idle.
			Assert.True(Seconds() < left);
			Assert.Contains("Amount \"10\"", _app.Run("show Mana"));

			// Damage One Unit (4 mana) on an opponent's unit: the turn goes on
			_app.Run("click Skills/SkillButton(Clone)");
			_battle.Tap(new CellPoint(7, 3));
			// The turn stays with the player, and mana drops from 10 to 6.
			_app.WaitFor(() => _battle.myTurn && _app.Run("show Mana").Contains("Amount \"6\""));

			var aiScore = _battle.sim.GetPlayer(2).score;
			_battle.Play(_battle.Moves().First());
			Assert.Contains("RoundNum \"Round 2\"", _app.Run("show Canvas"));
			Assert.True(_battle.sim.GetPlayer(2).score > aiScore || _battle.sim.board.LookForPossibleMoves().Count == 0);
			// After a round, mana has grown from 6 to 7.
			Assert.Contains("Amount \"7\"", _app.Run("show Mana"));
			_battle.Surrender();
		}

		[Fact]
		public void SurrenderLosesAndANewBattleCanStart()
		{
			_battle.Start("LateGame");
			var screen = _app.Run("show Canvas");
			Assert.Equal(14, Count(screen, "Health \"30\""));
			// Each cell's element is cast to UnitData, so the board must hold only units.
			Assert.Contains("PurplePawn", string.Join(" ", _battle.sim.board.GetData().cells.Select(c => ((Games.M3W.Data.UnitData)c.element).unitType)));

			_app.Run("click SurrenderButton");
			_app.WaitFor(() => _app.Run("show Canvas").Contains("OkButton"));
			Assert.Contains("AI Player wins\n(PlayerSurrended)", _app.Run("show Canvas"));
			_app.Run("click MessageWindow(Clone)/OkButton");
			_app.WaitFor(() => _battle.battle == null && _app.Run("show Canvas").Contains("GoBattleButton"));

			// A second battle can start right after the surrender.
			_battle.Start("Training");
			Assert.Contains("State \"Your turn\"", _app.Run("show Canvas"));
			_battle.Surrender();
		}

		[Fact]
		public void IdleTurnPassesToTheAiAfterItsTime()
		{
			_battle.Start("MidGame");
			var watch = Stopwatch.StartNew();
			_app.WaitFor(() => _battle.sim.currentPlayerTurn.id == 2 || _battle.sim.roundNum == 2, 40);
			// The turn passes only near its 30-second limit, and not before 28 seconds.
			Assert.True(watch.Elapsed.TotalSeconds > 28);
			_app.WaitFor(() => _battle.myTurn);
			Assert.Equal(2, _battle.sim.roundNum);
			_battle.Surrender();
		}
	}
}
