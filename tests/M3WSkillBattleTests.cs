/*
 * UI tests of hero skills, each in a MidGame battle with the hero's mana and skills set by
 * StartWith. Skill buttons are clicked by 1-based index in the order the skills are given. Results
 * are checked on the view against the simulation, and mana is read from the screen. Tap and
 * TapTower return command strings so Cast can send them as the skill's target.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Framework.GameCore.Data;
using Games.Common.Data;
using GameVis.M3W;
using Xunit;

namespace Tests
{
	[Collection("App")]
	public class M3WSkillBattleTests
	{
		private GameApp _app;
		private BattleDriver _battle;

		public M3WSkillBattleTests(GameApp app)
		{
			_app = app;
			_battle = new BattleDriver(app);
		}

		UnitView UnitAt(int x, int z)
		{
			// The cast throws if the cell holds an element that is not a unit view.
			return (UnitView)_battle.vis.boardView.GetElementOnCell(new CellPoint(x, z));
		}

		List<GameVis.Common.TowerView> Towers(int playerId)
		{
			return ((PlayerView)_battle.vis.playerViewCollection.GetPlayer(playerId)).towers;
		}

		string Tap(int x, int z)
		{
			return "tap " + _battle.At(new CellPoint(x, z));
		}

		string TapTower(int playerId, int row)
		{
			return "tap " + BattleDriver.At(Towers(playerId)[row].transform.position);
		}

		int Mana()
		{
			// The mana amount is read from the screen's Mana text.
			return int.Parse(Regex.Match(_app.Run("show Mana"), "Amount \"(\\d+)\"").Groups[1].Value);
		}

		static bool Has(IEnumerable<GameVis.M3W.Effects.EffectViewBase> effects, string type)
		{
			return effects.Any(e => e.type.id == type);
		}

		// a cell of the player's whose unit, painted in the colour, makes no line
		CellPoint QuietCell(ElementColor color)
		{
			var board = _battle.sim.board;
			// Only the player's half, x below columnCount / 2, is scanned, and the first and last
			// rows are skipped.
			for (var x = 0; x < board.columnCount / 2; x++)
				for (var z = 1; z < board.rowCount - 1; z++)
				{
					var around = new[] { (x - 1, z), (x + 1, z), (x, z - 1), (x, z + 1) }
						.Where(c => c.Item1 >= 0 && c.Item1 < board.columnCount && c.Item2 >= 0 && c.Item2 < board.rowCount);
					// A line through the cell needs a neighbour of the same colour, so a cell
					// whose neighbours all differ from the colour stays quiet when repainted.
					if (around.All(c => board.GetCell(c.Item1, c.Item2).element.GetColor() != color))
						return new CellPoint(x, z);
				}
			// With no such cell the result is null, and the caller would then fail on target.x.
			return null;
		}

		[Theory]
		[InlineData("DamageOneUnit")]
		[InlineData("PromoteOneUnit")]
		[InlineData("RepaintOneUnit")]
		[InlineData("ShieldOneUnit")]
		[InlineData("StunOneUnit")]
		public void OneCellSkillHitsTheTappedUnit(string skill)
		{
			_battle.StartWith(10, skill);
			var heroColor = ((Games.M3W.Sim.Player)_battle.sim.GetPlayer(1)).hero.type.color;
			// (6,3) is on the opponent's half of the 8-column board. The other skills target the
			// player's own quiet cell, so a repaint makes no line that would remove the unit.
			var target = skill == "DamageOneUnit" ? new CellPoint(6, 3) : QuietCell(heroColor);
			var before = UnitAt(target.x, target.z);

			_app.Run("click SkillButton(Clone) 1");
			_app.Run("tap " + _battle.At(target));
			// The turn is taken to have run only after a projectile shows, within 5 seconds.
			_app.WaitFor(() => _app.Run("show").Contains("Projectile(Clone)"), 5);
			_app.WaitFor(() => _battle.myTurn);

			// Mana left is 10 minus the skill's cost in the static data.
			Assert.Equal(10 - ((GameVisualization)_battle.vis).staticGameData.skillTypes[skill].manaCost, Mana());
			var after = UnitAt(target.x, target.z);
			var simUnit = (Games.M3W.Sim.Unit)_battle.sim.board.GetCell(target.x, target.z).element;
			Assert.Equal(simUnit.id, after.id);
			Assert.Equal(simUnit.effects.Select(e => e.type.id), after.effects.Select(e => e.type.id));
			switch (skill)
			{
				case "DamageOneUnit":
					// The damaged unit's old id no longer exists in the view.
					Assert.Null(_battle.vis.boardView.GetElement(before.id));
					break;
				case "PromoteOneUnit":
					Assert.Equal(before.unitType.grade + 1, after.unitType.grade);
					Assert.Equal(before.GetColor(), after.GetColor());
					break;
				case "RepaintOneUnit":
					Assert.Equal(heroColor, after.GetColor());
					break;
				case "ShieldOneUnit":
					Assert.True(Has(after.effects, "UnitShield"));
					break;
				case "StunOneUnit":
					Assert.True(Has(after.effects, "UnitStun"));
					_app.Run("tap " + _battle.At(target));
					// A stunned unit cannot be selected, so tapping it leaves no mark.
					Assert.DoesNotContain("CellMark", _app.Run("show"));
					break;
			}
			_battle.Surrender();
		}

		[Fact]
		public void AreaColumnAndRowSkillsFollowTheFingerAndHitOnRelease()
		{
			_battle.StartWith(30, "DamageArea", "DefenceLine", "StunRow");

			// a column without the player's units is refused
			_app.Run("click SkillButton(Clone) 2");
			// Button 2 is DefenceLine. Column 7 holds no unit of the player's, so the tap is
			// refused, the turn stays and mana stays at 30.
			_app.Run(Tap(7, 3));
			_app.Run("wait 0.3");
			Assert.True(_battle.myTurn);
			Assert.Equal(30, Mana());
			_app.Run(Tap(0, 3));
			_app.WaitFor(() => !_battle.myTurn);
			_app.WaitFor(() => _battle.myTurn);
			// Every unit in column 0 is grade 1 after the cast, and mana falls from 30 to 20.
			Assert.All(Enumerable.Range(0, 7), z => Assert.Equal(1, UnitAt(0, z).unitType.grade));
			Assert.Equal(20, Mana());

			// The ids of the 3x3 block around (4,3) are recorded before DamageArea, which is
			// released on that cell.
			var area = new List<int>();
			for (var x = 3; x <= 5; x++)
				for (var z = 2; z <= 4; z++)
					area.Add(UnitAt(x, z).id);

			// pressed on (3, 3), released on (4, 3): the area is the 3x3 around (4, 3)
			_battle.Cast(1, "drag " + _battle.At(new CellPoint(3, 3)) + " " + _battle.At(new CellPoint(4, 3)));
			// Every unit of that block is gone, and mana falls from 20 to 11.
			Assert.All(area, id => Assert.Null(_battle.vis.boardView.GetElement(id)));
			Assert.Equal(11, Mana());

			// StunRow is pressed on (2,5) and released on (5,2), so row 2 is stunned across all 8
			// columns, and mana falls from 11 to 5.
			_battle.Cast(3, "drag " + _battle.At(new CellPoint(2, 5)) + " " + _battle.At(new CellPoint(5, 2)));
			Assert.All(Enumerable.Range(0, 8), x => Assert.True(Has(UnitAt(x, 2).effects, "UnitStun")));
			Assert.Equal(5, Mana());
			_battle.Surrender();
		}

		[Fact]
		public void TowerSkillsPutTheirEffectsOnTowersUntilTheyRunOut()
		{
			// 45 mana pays for all six skills. The three single-tower skills leave 30 and the
			// three all-tower skills leave 0.
			_battle.StartWith(45, "ShieldOneTower", "RepairOneTower", "SabotageOneTower", "ShieldAllTowers", "RepairAllTowers", "SabotageAllTowers");

			_battle.Cast(1, TapTower(1, 0));
			Assert.True(Has(Towers(1)[0].effects, "TowerShield"));
			Assert.Contains("TowerShield(Clone)", _app.Run("show"));
			_battle.Cast(2, TapTower(1, 1));
			Assert.True(Has(Towers(1)[1].effects, "TowerRepair"));
			_battle.Cast(3, TapTower(2, 2));
			Assert.True(Has(Towers(2)[2].effects, "TowerSabotage"));
			Assert.Equal(30, Mana());

			_battle.Cast(4, null);
			Assert.All(Towers(1), t => Assert.True(Has(t.effects, "TowerShield")));
			_battle.Cast(5, null);
			Assert.All(Towers(1), t => Assert.True(Has(t.effects, "TowerRepair")));
			_battle.Cast(6, null);
			Assert.All(Towers(2), t => Assert.True(Has(t.effects, "TowerSabotage")));
			Assert.Equal(0, Mana());

			// Up to 8 turns are played, until no tower shows an effect.
			for (var turn = 0; turn < 8 && Towers(1).Concat(Towers(2)).Any(t => t.effects.Count > 0); turn++)
				_battle.Play(_battle.Moves().First());
			Assert.DoesNotMatch("Tower(Shield|Repair|Sabotage)", _app.Run("show"));
			_battle.Surrender();
		}

		// the longest line a move makes
		int LineLength(List<Games.Common.Sim.Cell> move)
		{
			// A move that makes no line counts as length 0 rather than throwing.
			return _battle.Lines(move[0], move[1]).Select(line => line.Count).DefaultIfEmpty(0).Max();
		}

		[Fact]
		public void PassivesLeaveABishopOrAKnightOnALongLine()
		{
			// With 0 mana only the passive skills can act.
			_battle.StartWith(0, "Match4Bishop", "Match5Knight");
			var events = Battles.Record(_battle.sim);
			var move = _battle.Moves().OrderByDescending(LineLength).First();
			// Best moves are played for up to 5 turns until one makes a line of 4 or more; the
			// assert fails if none does.
			for (var turn = 0; turn < 5 && LineLength(move) < 4; turn++)
			{
				_battle.Play(move);
				move = _battle.Moves().OrderByDescending(LineLength).First();
			}
			var length = LineLength(move);
			Assert.True(length >= 4);
			_battle.Play(move);

			// The fill after player 1's last turn holds the units that replaced the line.
			var fill = Battles.Actions(events.OfType<Framework.GameCore.Data.Events.PlayerTurnFinishedGameEvent>().Last(e => e.playerId == 1))
				.OfType<Games.Common.Data.Actions.AfterMatchFillActionData>().First();
			var grades = fill.elements.Values.Select(u => ((GameVisualization)_battle.vis).staticGameData.unitTypes[((Games.M3W.Data.UnitData)u).unitType].grade);
			// A line of 5 or more must leave a grade-2 unit, and a line of 4 a grade-1 one.
			Assert.Contains(length >= 5 ? 2 : 1, grades);
			// Each cell of the 8 by 7 board shows the same unit as the simulation.
			for (var x = 0; x < 8; x++)
				for (var z = 0; z < 7; z++)
					Assert.Equal(_battle.sim.board.GetCell(x, z).element.id, UnitAt(x, z).id);
			_battle.Surrender();
		}

		[Fact]
		public void SkillButtonsWantTheTurnAndTheManaAndCancelOnASecondClick()
		{
			_battle.StartWith(9, "DamageOneUnit", "PromoteOneUnit");
			_app.Run("click SkillButton(Clone) 1");
			Assert.Contains("State \"Damage One Unit\"", _app.Run("show Canvas"));
			// A second click on the same button cancels the skill.
			_app.Run("click SkillButton(Clone) 1");
			Assert.DoesNotContain("Damage One Unit", _app.Run("show State"));
			_app.Run(Tap(0, 0));
			Assert.Contains("CellMark(Clone) @ (" + _battle.At(new CellPoint(0, 0)).Replace(" ", ", ") + ")", _app.Run("show"));
			_app.Run(Tap(0, 0));
			// Selecting a cell and tapping it again sends nothing, so mana stays at 9.
			Assert.Equal(9, Mana());

			// in the opponent's turn the buttons do nothing
			_battle.Play(_battle.Moves().First(), () =>
			{
				// This runs during the AI's turn, between the two waits in Play.
				_app.Run("click SkillButton(Clone) 1");
				Assert.DoesNotContain("Damage One Unit", _app.Run("show State"));
			});

			// Damage One Unit costs 4 (9 to 5), and Promote One Unit then spends the last 5.
			_battle.Cast(1, Tap(6, 3));
			Assert.Equal(5, Mana());
			_battle.Cast(2, Tap(0, 0));
			Assert.Equal(0, Mana());
			// With no mana left the button refuses the click.
			Assert.Contains("not interactable", _app.Run("click SkillButton(Clone) 1"));
			_battle.Surrender();
		}
	}
}
