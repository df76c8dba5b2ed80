/*
 * UI tests of the Farm demo battle, run through the shared app fixture and its text commands. Each
 * test starts the battle from the home screen, checks the screen dumps against the simulation
 * behind them, and surrenders at the end so the next test finds the home screen again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Framework.GameCore;
using Framework.GameCore.Data;
using Games.Common.Data;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Tests in the "App" collection share one GameApp instance and do not run in parallel.
	/// </summary>
	[Collection("App")]
	public class M3FBattleTests
	{
		private GameApp _app;
		private BattleDriver _battle;

		public M3FBattleTests(GameApp app)
		{
			_app = app;
			_battle = new BattleDriver(app);
		}

		static int Count(string text, string pattern)
		{
			// Multiline lets ^ match at the start of each line of a dump.
			return Regex.Matches(text, pattern, RegexOptions.Multiline).Count;
		}

		string Score(int playerId)
		{
			// A dump with no Score text gives an empty string, not a number.
			return Regex.Match(_app.Run("show Player" + playerId), "Score \"(\\d+)\"").Groups[1].Value;
		}

		// the cells of the lines that a swap makes on the simulation's board
		List<CellPoint> Lines(CellPoint a, CellPoint b)
		{
			// The cells of all lines are flattened into one list.
			return _battle.Lines(_battle.sim.board.GetCell(a.x, a.z), _battle.sim.board.GetCell(b.x, b.z)).SelectMany(line => line).ToList();
		}

		[Fact]
		public void FarmShowsPlayersBoardAndTimerAndSurrenderReturnsHome()
		{
			_battle.Start("Farm");
			// The short wait lets the turn timer start counting, so it reads between 25 and 30
			// seconds.
			_app.Run("wait 0.2");
			var screen = _app.Run("show Canvas");
			Assert.Contains("RoundNum \"Round 1\"", screen);
			Assert.Contains("State \"Your turn\"", screen);
			Assert.Contains("Player1\n      Name \"Offline user\"\n      Score \"0\"", screen);
			Assert.Contains("Player2\n      Name \"AI Player\"\n      Score \"0\"", screen);
			Assert.Equal(30, _battle.vis.rules.turnTimeLimit);
			Assert.InRange(int.Parse(Regex.Match(screen, "Text \"(\\d+)s\"").Groups[1].Value), 25, 30);

			var board = _app.Run("show BoardView");
			Assert.Equal(49, Count(board, @"^  Cell\(Clone\) @"));
			Assert.Equal(49, Count(board, @"^  (Red|Green|Blue|Yellow) \d \d @"));
			// Group 2 holds the screen position, so 49 distinct positions mean no two chips
			// overlap.
			Assert.Equal(49, Regex.Matches(board, @"^  (Red|Green|Blue|Yellow) \d \d (@ .*)$", RegexOptions.Multiline).Select(m => m.Groups[2].Value).Distinct().Count());
			Assert.Equal(7, _battle.vis.boardView.columnCount);
			Assert.Equal(7, _battle.vis.boardView.rowCount);

			_app.Run("click SurrenderButton");
			_app.WaitFor(() => _app.Run("show Canvas").Contains("OkButton"));
			screen = _app.Run("show Canvas");
			Assert.Contains("State \"Game finished\"", screen);
			Assert.Contains("Title \"Game finished\"", screen);
			Assert.Contains("AI Player wins\n(PlayerSurrended)", screen);
			_app.Run("click MessageWindow(Clone)/OkButton");
			_app.WaitFor(() => _battle.battle == null && _app.Run("show Canvas").Contains("GoBattleButton"));
			Assert.DoesNotContain("BattleScreen", _app.Run("show Canvas"));
			Assert.DoesNotContain("BoardView", _app.Run("show"));
		}

		[Fact]
		public void SwapThatMakesALineScoresRefillsAndTheAiPlays()
		{
			_battle.Start("Farm");
			var boardView = _battle.vis.boardView;
			// These ids are taken before the move, so chips the refill creates can be told apart
			// later.
			var ids = boardView.elements.Select(e => e.id).ToList();
			var move = _battle.Moves().First();
			var a = new CellPoint(move[0].column, move[0].row);
			var b = new CellPoint(move[1].column, move[1].row);
			var line = Lines(a, b);

			_battle.Tap(a);
			_battle.Tap(b);
			// The score is read from the screen as soon as it changes; it must equal the number of
			// line cells, one point per cell.
			_app.WaitFor(() => Score(1) != "0", 10);
			Assert.Equal(line.Count.ToString(), Score(1));
			// Right after scoring, the cleared cells are still empty in the view.
			Assert.All(line, cell => Assert.Null(boardView.GetElementOnCell(cell)));

			_app.WaitFor(() => _battle.myTurn, 60);
			Assert.Contains("RoundNum \"Round 2\"", _app.Run("show Canvas"));
			Assert.Equal(_battle.sim.GetPlayer(1).score.ToString(), Score(1));
			Assert.Equal(_battle.sim.GetPlayer(2).score.ToString(), Score(2));
			// The AI must have scored, unless the board has no possible move left.
			Assert.True(_battle.sim.GetPlayer(2).score > 0 || _battle.sim.board.LookForPossibleMoves().Count == 0);
			Assert.Equal(49, boardView.elements.Count);
			// At least as many chips are new as cells were cleared, so the refill created new
			// chips.
			Assert.True(boardView.elements.Count(e => !ids.Contains(e.id)) >= line.Count);
			Assert.All(boardView.elements, e =>
			{
				Assert.Equal(_battle.sim.board.GetCell(e.cellPoint.x, e.cellPoint.z).element.GetColor(), e.GetColor());
				Assert.Equal(boardView.GetCell(e.cellPoint).transform.position, e.transform.position);
			});
			Assert.Equal(49, Count(_app.Run("show BoardView"), @"^  (Red|Green|Blue|Yellow) \d \d @"));

			// dragging a chip onto its neighbour swaps them the same way
			var score = _battle.sim.GetPlayer(1).score;
			move = _battle.Moves().First();
			_battle.Drag(new CellPoint(move[0].column, move[0].row), new CellPoint(move[1].column, move[1].row));
			_app.WaitFor(() => !_battle.myTurn);
			_app.WaitFor(() => _battle.myTurn, 60);
			Assert.True(_battle.sim.GetPlayer(1).score > score);
			Assert.Equal(_battle.sim.GetPlayer(1).score.ToString(), Score(1));
			_battle.Surrender();
		}

		[Fact]
		public void SwapWithoutALinePlaysTheWrongSwapAndSendsNothing()
		{
			_battle.Start("Farm");
			var board = _battle.sim.board;
			// i from 0 to 41 maps to x 0 to 5 and z 0 to 6, so the right neighbour x + 1 stays on
			// the 7-column board; for example i = 13 gives (1,2) paired with (2,2). The pair must
			// differ in colour and make no line when swapped.
			var a = Enumerable.Range(0, 42).Select(i => new CellPoint(i % 6, i / 6))
				.First(c => board.GetCell(c.x, c.z).element.GetColor() != board.GetCell(c.x + 1, c.z).element.GetColor() && Lines(c, new CellPoint(c.x + 1, c.z)).Count == 0);
			var b = new CellPoint(a.x + 1, a.z);
			var first = _battle.vis.boardView.GetElementOnCell(a);
			var second = _battle.vis.boardView.GetElementOnCell(b);
			var home = first.transform.position;

			_battle.Tap(a);
			_battle.Tap(b);
			// The chip leaves its place while the swap plays and is back home after half a second.
			Assert.NotEqual(home, first.transform.position);
			_app.Run("wait 0.5");
			Assert.Equal(home, first.transform.position);
			Assert.Equal(_battle.vis.boardView.GetCell(b).transform.position, second.transform.position);
			Assert.Same(first, _battle.vis.boardView.GetElementOnCell(a));
			// Nothing was sent: the simulation still waits for commands in player 1's turn.
			Assert.Equal(GameState.WaitCommands, _battle.sim.state);
			Assert.Equal(1, _battle.sim.currentPlayerTurn.id);
			Assert.True(_battle.myTurn);
			Assert.Equal("0", Score(1));
			_battle.Surrender();
		}
	}
}
