/*
 * Runs one match-three battle in which two players, each with a hero, skills and one tower per
 * board row, take turns on a shared board. It builds the board, players, AI controllers and units,
 * handles the ApplySkill command itself and passes other commands to the base simulation. Matching
 * removes or demotes units and can spawn higher-grade units for long lines. Each matched cell then
 * damages or repairs the tower of its row. Tower and unit effects start at a turn's beginning and
 * count down once per change of player. Mana refills at the end of each round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Common;
using Framework.GameCore;
using Framework.GameCore.Data;
using Framework.Photon.Data.Battle;
using Games.Common;
using Games.Common.AI;
using Games.Common.Data;
using Games.Common.Data.Actions;
using Games.Common.Sim;
using Games.M3W.AI;
using Games.M3W.Data;
using Games.M3W.Data.Commands;
using Games.M3W.Data.Static;
using Games.M3W.Sim.Effects;

namespace Games.M3W.Sim
{
    /// <summary>
    /// Overrides the base simulation's hooks for creating the board, players and elements, for
    /// matching, for turn, round and battle end, and for disposal.
    /// </summary>
    public class GameSimulation : M3GameSimulationBase
    {
        /// <summary>
        /// Lookup tables by id for unit, effect, skill and hero types. Player and the skills reach
        /// them through gameSimulation, and they are cleared in Dispose.
        /// </summary>
        public StaticGameData staticGameData;

        /// <summary>
        /// Source of unit ids. Both CreateElement(UnitType, int) and CreateUnit take the next
        /// value, so ids start at 1 and grow by one per unit. Units re-created after demotion also
        /// get a new id.
        /// </summary>
        private int _nextUnitId = 1;

        /// <summary>
        /// Lets RecalculateEffects run at most once per change of current player. It is set when
        /// effects are counted down and reset in UpdateCurrentPlayer when the turn passes to a
        /// different player.
        /// </summary>
        private bool _effectsRecalculated;

        public GameSimulation(string battleId, StaticGameData staticGameData) : base(battleId)
        {
            this.staticGameData = staticGameData;
        }

        protected override void CreateGameDataSnapshot()
        {
            // The snapshot holds a clone of the rules, the board data and each player's data keyed
            // by player id. Pending snapshot events are cleared along with it.
            var data = new GameData {rules = (M3BattleRules) rules.MakeClone(), board = board.GetData()};
            data.players = new Dictionary<int, M3PlayerData>();
            foreach (var kv in _players)
                data.players.Add(kv.Key, kv.Value.GetData());

            _gameDataSnapshot = data;
            _snapshotEvents.Clear();
        }

        protected override M3Board CreateBoard()
        {
            return new Board(rules.boardColumnCount, rules.boardRowCount, this);
        }

        public override M3Player CreatePlayer(int playerId, PlayerDescriptionBase playerDescription)
        {
            return new Player(playerId, (PlayerDescription) playerDescription, this);
        }

        public override AIPlayerControllerBase CreateAIPlayerController(M3Player player)
        {
            // Training battles get the training AI controller; all others get the regular one.
            var rules = (BattleRules) this.rules;
            if (rules.training)
                return new TrainingAIPlayerController(player.id, this);
            return new AIPlayerController(player.id, this);
        }

        public override Element CreateElement(Cell cell, bool initial)
        {
            var rules = (BattleRules) this.rules;
            // The chosen id must be a key of staticGameData.unitTypes.
            var type = RandomUtils.ChanceRoulette(rules.elements);
            var unitType = staticGameData.unitTypes[type];
            // The initial fill splits the board by columns: with 8 columns, columns 0-3 go to the
            // left player and 4-7 to the right. Units created later belong to the player whose
            // turn it is.
            var playerId = initial ? cell.column < board.columnCount / 2 ? M3Utils.leftPlayerId : M3Utils.rightPlayerId : currentPlayerTurn.id;
            return CreateElement(unitType, playerId);
        }

        public Element CreateElement(UnitType unitType, int playerId)
        {
            var unit = new Unit(_nextUnitId++, unitType, playerId);
            return unit;
        }

        internal Unit CreateUnit(ShortUnitData unitData)
        {
            // Rebuilds a unit from its snapshot with a fresh id and re-adds each saved effect by
            // its type. This is how a demoted unit goes back on its cell keeping its effects.
            var unitType = staticGameData.unitTypes[unitData.unitType];
            var unit = new Unit(_nextUnitId++, unitType, unitData.playerId);
            foreach (var effectData in unitData.effects)
                unit.AddEffect(staticGameData.effectTypes[effectData.type], effectData);
            return unit;
        }

        protected override void ProcessGameCommand(Framework.GameCore.Data.GameCommandBase command)
        {
            // Commands are accepted only while the simulation waits for one, and only from the
            // player whose turn it is.
            if (state != GameState.ProcessCommand)
                throw new InvalidOperationException("state=" + state);

            if (command.playerId != currentPlayerTurn.id)
                throw new Exception("command.playerId=" + command.playerId + " currentPlayerTurn=" + currentPlayerTurn.id);

            if (command.type == (byte)GameCommandType.ApplySkill)
            {
                // A skill cannot be used once the current player's isTurned flag is set.
                if (currentPlayerTurn.isTurned)
                    throw new Exception();

                var gameCommand = (ApplySkillGameCommand) command;
                var player = (Player) currentPlayerTurn;
                // The skill must be one this player owns. Ids with no handler in Player never get
                // an entry, so they fail here too.
                if (gameCommand.data == null || gameCommand.data.id == null || !player.skills.ContainsKey(gameCommand.data.id))
                    throw new Exception("unknown skill");
                var skillType = staticGameData.skillTypes[gameCommand.data.id];
                // Mana is checked before applying but charged only if Apply reports success. For
                // example, DamageOneUnit on an empty cell returns false and costs nothing.
                if (player.hero.mana < skillType.manaCost)
                    throw new Exception("not enough mana");

                if (player.skills[gameCommand.data.id].Apply(gameCommand.data))
                    player.hero.mana -= skillType.manaCost;


                // Using a skill takes the whole turn. The timeout counter resets, and the turn
                // finishes and advances whether or not Apply succeeded.
                currentPlayerTurn.timeoutSkippedTurns = 0;
                FinishPlayerTurn();
                NextStep();
            }
            else
                base.ProcessGameCommand(command);
        }

        public override void AddAction(GameActionData actionData, float visTime)
        {
            // The action is recorded first. For match actions, the matched cells are then turned
            // into tower changes.
            base.AddAction(actionData, visTime);

            if (actionData.type == (byte)GameActionType.Match)
            {
                var matchActionData = (MatchActionData) actionData;
                var currentPlayer = (Player) _players[matchActionData.playerId];
                var opponentPlayer = (Player) _players[M3Utils.GetOpponentPlayerId(matchActionData.playerId)];
                var processedMatches = new List<CellPoint>();
                // Each distinct matched cell counts once, even where two lines cross. Its row z
                // selects the tower, since each player has one tower per board row.
                foreach (var matchLineData in matchActionData.matches)
                foreach (var cellPoint in matchLineData.matches)
                {
                    if (processedMatches.Contains(cellPoint))
                        continue;
                    processedMatches.Add(cellPoint);

                    // Priority per cell: a started TowerRepair on the mover's own tower repairs it
                    // by 1. Otherwise a started TowerShield on the opponent's tower blocks the
                    // hit. Otherwise the opponent's tower loses 2 with a started TowerSabotage, or
                    // 1 without. For example, a plain three-in-a-row in row 2 takes 3 health from
                    // the opponent's tower 2. Towers at 0 stay untouched, and health stays within
                    // 0..maxHealth.
                    var autoRepair = currentPlayer.towers[cellPoint.z].health > 0 &&
                                     currentPlayer.towers[cellPoint.z].effects.Any(ef => ef.started && ef.type.id == "TowerRepair");

                    var autoShield = !autoRepair && opponentPlayer.towers[cellPoint.z].health > 0 &&
                                     opponentPlayer.towers[cellPoint.z].effects.Any(ef => ef.started && ef.type.id == "TowerShield");

                    var autoSab = !autoShield && opponentPlayer.towers[cellPoint.z].health > 0 &&
                                  opponentPlayer.towers[cellPoint.z].effects.Any(ef => ef.started && ef.type.id == "TowerSabotage");

                    if (autoRepair)
                    {
                        var tower = currentPlayer.towers[cellPoint.z];
                        if (tower.health > 0)
                            tower.SetHealth(Math.Min(tower.maxHealth, tower.health + 1));
                    }
                    else if (!autoShield)
                    {
                        var tower = opponentPlayer.towers[cellPoint.z];
                        if (tower.health > 0) tower.SetHealth(autoSab ? Math.Max(0, tower.health - 2) : Math.Max(0, tower.health - 1));
                    }
                }
            }
        }

        protected override void MatchElements()
        {
            // With no matches the step ends here and the board is not shifted.
            var lines = board.calculator.LookForMatches();
            if (lines.Count == 0)
                return;

            var matchLineDatas = new List<MatchLineData>();
            foreach (var line in lines)
            {
                // Each line scores separately into the current player's score. The line's color is
                // read from its first cell before any element is removed.
                var score = CalculateMatchPoints(line);
                currentPlayerTurn.score += score;

                var color = board.GetCell(line[0].x, line[0].z).element.GetColor();
                var matchLineData = new MatchLineData {matches = line, score = score, color = color};
                matchLineDatas.Add(matchLineData);
            }

            // process
            var shieldedCells = new List<CellPoint>();
            var unitDatas = new List<ShortUnitData>();
            // Removes matched units; a cell shared by two lines is handled once because the second
            // visit finds it empty.
            foreach (var line in lines)
            foreach (var cellPoint in line)
            {
                var cell = board.GetCell(cellPoint.x, cellPoint.z);
                if (cell.element == null)
                    continue;

                var unit = (Unit) cell.element;
                // Shielded units (started UnitShield) stay. Their cells are remembered so no
                // special unit is placed over them.
                if (unit.effects.Any(ef => ef.started && ef.type.id == "UnitShield"))
                {
                    shieldedCells.Add(new CellPoint(cell.column, cell.row));
                    continue;
                }

                // A unit above grade 0 is recorded as the type one grade lower of the same color,
                // keeping owner and effects, and is put back after removal. With no such type the
                // unit is simply removed.
                if (unit.unitType.grade > 0)
                {
                    var grade = unit.unitType.grade - 1;
                    var color = unit.unitType.color;
                    var unitType = staticGameData.unitTypes.Values.FirstOrDefault(ut => ut.grade == grade && ut.color == color);
                    if (unitType != null)
                    {
                        var unitData = new ShortUnitData(unit, cellPoint.MakeClone());
                        unitData.unitType = unitType.id;
                        unitDatas.Add(unitData);
                    }
                }

                FreeElement(cell.element);
                cell.element = null; // remove match lines from the board
            }

            // send match-events to the clients
            var matchActionData = new MatchActionData {playerId = currentPlayerTurn.id, matches = matchLineDatas};
            // The match action goes out before any refill, and through AddAction it also applies
            // the tower changes.
            AddAction(matchActionData, M3Utils.matchTime);

            // create special elements
            var currentPlayer = (Player) currentPlayerTurn;
            var fillActionData = new Dictionary<CellPoint, ElementData>();
            // Demoted units go back first, so their cells are already taken when places for
            // special units are chosen.
            foreach (var unitData in unitDatas)
            {
                var cellPoint = unitData.cell;
                var unit = CreateUnit(unitData);
                var cell = board.GetCell(cellPoint.x, cellPoint.z);
                cell.element = unit;
                fillActionData.Add(cellPoint.MakeClone(), unit.GetData());
            }
            var hasBishopSkill = currentPlayer.skills.ContainsKey("Match4Bishop");
            var hasKnightSkill = currentPlayer.skills.ContainsKey("Match5Knight");

            // With Match5Knight, every line of 5 or more cells gets a grade-2 unit of the line's
            // color, owned by the current player.
            if (hasKnightSkill)
                foreach (var matchLineData in matchLineDatas)
                {
                    if (matchLineData.matches.Count < 5)
                        continue;
                    CellPoint createCell = null;
                    // The search starts near the middle and alternates outwards, skipping cells
                    // already filled this step or shielded. For 5 cells m is 3, and indexes 3, 3,
                    // 2, 4, 1 are tried. For 4 cells m is 2, and 2, 2, 1, 3 are tried. If all are
                    // taken, the line gets nothing.
                    var m = (int) ((matchLineData.matches.Count + 1) * 0.5f);
                    for (var j = 0; j < m; ++j)
                    {
                        if (m - j > 0 && !fillActionData.ContainsKey(matchLineData.matches[m - j]) && !shieldedCells.Contains(matchLineData.matches[m - j]))
                        {
                            createCell = matchLineData.matches[m - j];
                            break;
                        }

                        if (m + j < matchLineData.matches.Count && !fillActionData.ContainsKey(matchLineData.matches[m + j]) &&
                            !shieldedCells.Contains(matchLineData.matches[m + j]))
                        {
                            createCell = matchLineData.matches[m + j];
                            break;
                        }
                    }

                    if (createCell == null)
                        continue;

                    // Lines with no grade-2 type for their color are skipped.
                    var unitType = staticGameData.unitTypes.Values.FirstOrDefault(ut => ut.grade == 2 && ut.color == matchLineData.color);
                    if (unitType == null)
                        continue;

                    var element = CreateElement(unitType, currentPlayer.id);
                    var cell = board.GetCell(createCell.x, createCell.z);
                    cell.element = element;
                    fillActionData.Add(createCell.MakeClone(), element.GetData());
                }

            if (hasBishopSkill)
                foreach (var matchLineData in matchLineDatas)
                {
                    // With Match4Bishop, a grade-1 unit goes to lines of exactly 4, and to longer
                    // lines only when the player lacks Match5Knight. So a 5-line gets a knight if
                    // the player has both skills, and a bishop if the player has only
                    // Match4Bishop.
                    if (matchLineData.matches.Count != 4 && (matchLineData.matches.Count <= 4 || hasKnightSkill))
                        continue;
                    CellPoint createCell = null;
                    // Same placement search as for knights; cells just filled by the knight step
                    // are excluded.
                    var m = (int) ((matchLineData.matches.Count + 1) * 0.5f);
                    for (var j = 0; j < m; ++j)
                    {
                        if (m - j > 0 && !fillActionData.ContainsKey(matchLineData.matches[m - j]) && !shieldedCells.Contains(matchLineData.matches[m - j]))
                        {
                            createCell = matchLineData.matches[m - j];
                            break;
                        }

                        if (m + j < matchLineData.matches.Count && !fillActionData.ContainsKey(matchLineData.matches[m + j]) &&
                            !shieldedCells.Contains(matchLineData.matches[m + j]))
                        {
                            createCell = matchLineData.matches[m + j];
                            break;
                        }
                    }

                    if (createCell == null)
                        continue;

                    var unitType = staticGameData.unitTypes.Values.FirstOrDefault(ut => ut.grade == 1 && ut.color == matchLineData.color);
                    if (unitType == null)
                        continue;

                    var element = CreateElement(unitType, currentPlayer.id);
                    var cell = board.GetCell(createCell.x, createCell.z);
                    cell.element = element;
                    fillActionData.Add(createCell.MakeClone(), element.GetData());
                }

            // send after match fill event
            if (fillActionData.Count > 0)
            {
                // One fill action lists both demoted and special units, and it is sent only if any
                // were placed.
                var fillAfterMatchActionData = new AfterMatchFillActionData {playerId = currentPlayerTurn.id, elements = fillActionData};
                AddAction(fillAfterMatchActionData, M3Utils.afterMatchFillTime);
            }

            // Shifting runs after all removals and placements are done.
            ShiftElements();
        }

        protected override void UpdateCurrentPlayer()
        {
            var prevPlayerTurn = currentPlayerTurn;
            base.UpdateCurrentPlayer();
            // Only a real change of current player re-arms the effect countdown, so effects tick
            // once per player turn.
            if (currentPlayerTurn != null && currentPlayerTurn != prevPlayerTurn)
                _effectsRecalculated = false;
        }

        protected override void StartPlayerTurn()
        {
            // Effects added since the last turn start become active now. Only started effects
            // count down or trigger the tower and unit shield checks, so an effect applied during
            // a turn first counts from the next turn start.
            foreach (var player in _players.Values)
            {
                var _player = (Player) player;
                foreach (var tower in _player.towers)
                foreach (var effect in tower.effects)
                    if (!effect.started)
                        effect.started = true;
            }

            // Every cell's element is cast to Unit and read, so the board must be full here.
            for (var z = 0; z < board.rowCount; ++z)
            for (var x = 0; x < board.columnCount; ++x)
            {
                var element = (Unit) board.GetElementOnCell(new CellPoint(x, z));
                foreach (var effect in element.effects)
                    if (!effect.started)
                        effect.started = true;
            }

            base.StartPlayerTurn();
        }

        protected override void FinishPlayerTurn()
        {
            // Base turn-end handling runs before effects are counted down.
            base.FinishPlayerTurn();
            RecalculateEffects();
        }

        private void RecalculateEffects()
        {
            // Each started effect on every tower and unit loses one turn and is disposed and
            // removed at 0 or below. The index steps back after RemoveAt so the next effect is not
            // skipped. For example, an effect with 2 turns drops to 1 at the first turn end and is
            // removed at the second.
            if (_effectsRecalculated)
                return;
            _effectsRecalculated = true;
            foreach (var player in _players.Values)
            {
                var _player = (Player) player;
                foreach (var tower in _player.towers)
                    for (var i = 0; i < tower.effects.Count; ++i)
                    {
                        var effect = tower.effects[i];
                        if (!effect.started)
                            continue;
                        --effect.turns;
                        if (effect.turns <= 0)
                        {
                            effect.Dispose();
                            tower.effects.RemoveAt(i);
                            --i;
                        }
                    }
            }

            for (var z = 0; z < board.rowCount; ++z)
            for (var x = 0; x < board.columnCount; ++x)
            {
                var element = (Unit) board.GetElementOnCell(new CellPoint(x, z));
                for (var i = 0; i < element.effects.Count; ++i)
                {
                    var effect = element.effects[i];
                    if (!effect.started)
                        continue;
                    --effect.turns;
                    if (effect.turns <= 0)
                    {
                        effect.Dispose();
                        element.effects.RemoveAt(i);
                        --i;
                    }
                }
            }
        }

        protected override void FinishCurrentRound()
        {
            // Each player regenerates mana once per round, only when below max, and the result is
            // capped. With mana 8, max 10 and 3 per round, mana becomes 10, not 11.
            foreach (Player player in _players.Values)
            {
                if (player.hero.mana < player.hero.maxMana)
                {
                    player.hero.mana += player.hero.manaPerRound;
                    if (player.hero.mana > player.hero.maxMana)
                        player.hero.mana = player.hero.maxMana;
                }
            }

            base.FinishCurrentRound();
        }

        protected override bool CheckForEndBattle()
        {

            // The left player is checked first, so if both sides are defeated the right player
            // wins.
            if (_players[M3Utils.leftPlayerId].IsDefeated())
            {
                gameResult = new GameResult {winnerPlayerId = M3Utils.rightPlayerId, reason = GameResult.EndReason.Domination};
                Finish();
                return true;
            }

            if (_players[M3Utils.rightPlayerId].IsDefeated())
            {
                gameResult = new GameResult {winnerPlayerId = M3Utils.leftPlayerId, reason = GameResult.EndReason.Domination};
                Finish();
                return true;
            }

            return false;
        }

        public override void Dispose()
        {
            // Repeat calls do nothing; static data is dropped after the base cleanup.
            if (isDisposed)
                return;

            base.Dispose();
            staticGameData = null;
        }
    }
}
