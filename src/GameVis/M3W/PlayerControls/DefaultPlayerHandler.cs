/*
 * Drives normal match-three input for the local player: it decides which units may be touched and
 * swapped, and it shows periodic move hints. When enabled, it collects valid moves from the base
 * search, keeping only moves in which every unit can move and at least one unit belongs to the
 * player. Moves that also include an enemy unit are added to the hint list three more times, so
 * they come up more often. Update counts time and, every five seconds, flashes the cells of one
 * randomly picked move.
 */
using Framework.GameCore.Data;
using Games.Common;
using Games.M3W.Data;
using Games.M3W.Data.Commands;
using GameVis.Common;
using GameVis.Common.Marks;
using GameVis.Common.PlayerControls;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameVis.M3W.PlayerControls
{
    public class DefaultPlayerHandler : M3DefaultPlayerHandler
    {
        /// <summary>
        /// _hintTime counts seconds since the last hint or since enabling, and _maxHintTime is the
        /// interval between hints.
        /// </summary>
        private float _hintTime;
        private float _maxHintTime = 5f;
        private List<List<CellPoint>> _possibleMoves = new List<List<CellPoint>>();
        protected override void OnEnable()
        {
            // Setup is skipped when OnEnable fires before initialization, since the controller and
            // board are not yet available.
            if (!isInitialized) return;

            base.OnEnable();
            _possibleMoves = LookForPossibleMoves();
            var movesWithEnemies = new List<List<CellPoint>>();
            foreach (var move in _possibleMoves)
            {
                foreach (var cellPoint in move)
                {
                    // A move counts as involving an enemy as soon as one of its cells holds
                    // another player's unit, and break stops the same move being added twice.
                    var unitView = (UnitView)_playerController.gameVisualization.boardView.GetElementOnCell(cellPoint);
                    if (unitView.playerId != _playerController.player.id)
                    {
                        movesWithEnemies.Add(move);
                        break;
                    }
                }
            }
            // Moves are weighted by duplication, so each enemy move ends up four times in the
            // list. Example: two moves, one of them with an enemy, give five entries and a 4 in 5
            // chance of hinting the enemy move.
            foreach (var movesWithEnemy in movesWithEnemies)
            {
                for (int i = 0; i < 3; i++)
                {
                    _possibleMoves.Add(movesWithEnemy);
                }
            }
            _hintTime = 0f;
        }

        protected override void Update()
        {
            base.Update();
            // With no possible moves the timer stays idle and no hint is shown.
            if (_possibleMoves.Count > 0)
            {
                _hintTime += Time.deltaTime;
                if (_hintTime >= _maxHintTime)
                {
                    // The index is uniform over the weighted list, so each duplicate raises that
                    // move's chance.
                    int index = Framework.Common.RandomUtils.SharedRandom.Next(_possibleMoves.Count);
                    foreach (var cellPoint in _possibleMoves[index])
                    {
                        var cell = _playerController.gameVisualization.boardView.GetCell(cellPoint);
                        new FlashMark(cell.transform.position, new Color(1, 0, 1, 0.5f), 2);
                    }
                    _hintTime = 0f;
                }
            }
        }

        protected override void OnCellTouched(CellView cellView)
        {
            var cellPoint = cellView.pos;
            var boardView = _playerController.gameVisualization.boardView;

            var unitView = (UnitView)boardView.GetElementOnCell(cellPoint);
            if (unitView == null) return;

            // An opponent's unit can be touched only as a swap target, meaning a selection exists
            // and the unit is orthogonally next to it. Otherwise only the player's own units
            // respond.
            if ((_selectedElement == null) || !M3Utils.IsNeighbourCell(_selectedElement.cellPoint, unitView.cellPoint))
            {
                if (unitView.playerId != _playerController.player.id) return;
            }

            base.OnCellTouched(cellView);
            // After the base handles the touch, each of the four orthogonal neighbours of the
            // touched cell that holds a movable element gets a faint selection mark.
            if (_selectedElement != null)
            {
                var tmpCell = new CellPoint(cellPoint.x - 1, cellPoint.z);
                var element = boardView.GetElementOnCell(tmpCell);
                if (element != null && boardView.ElementCanMove(element))
                    _selectionMarks.Add(tmpCell, new CellMark(element.transform.position, new Color(1, 0, 1, 0.125f)));

                tmpCell = new CellPoint(cellPoint.x + 1, cellPoint.z);
                element = boardView.GetElementOnCell(tmpCell);
                if (element != null && boardView.ElementCanMove(element))
                    _selectionMarks.Add(tmpCell, new CellMark(element.transform.position, new Color(1, 0, 1, 0.125f)));

                tmpCell = new CellPoint(cellPoint.x, cellPoint.z - 1);
                element = boardView.GetElementOnCell(tmpCell);
                if (element != null && boardView.ElementCanMove(element))
                    _selectionMarks.Add(tmpCell, new CellMark(element.transform.position, new Color(1, 0, 1, 0.125f)));

                tmpCell = new CellPoint(cellPoint.x, cellPoint.z + 1);
                element = boardView.GetElementOnCell(tmpCell);
                if (element != null && boardView.ElementCanMove(element))
                    _selectionMarks.Add(tmpCell, new CellMark(element.transform.position, new Color(1, 0, 1, 0.125f)));
            }
        }

        protected override void TrySwap(ElementView element1, ElementView element2)
        {
            var unitView1 = (UnitView) element1;
            var unitView2 = (UnitView) element2;

            // A swap needs at least one of the player's units and both units able to move;
            // otherwise it is dropped before the base logic runs.
            if (unitView1.playerId != _playerController.player.id && unitView2.playerId != _playerController.player.id) return;
            if (!_playerController.gameVisualization.boardView.ElementCanMove(unitView1) || !_playerController.gameVisualization.boardView.ElementCanMove(unitView2)) return;
            
            base.TrySwap(element1, element2);
        }

        public override List<List<CellPoint>> LookForPossibleMoves()
        {
            var possibleMovements = base.LookForPossibleMoves();
            // Removing at i and then decrementing i revisits the element that shifted into slot i,
            // so no move is skipped. The Select is lazy and is evaluated again by both Any and
            // All.
            for (int i = 0; i < possibleMovements.Count; i++)
            {
                List<CellPoint> possibleMovement = possibleMovements[i];
                var unitViews = possibleMovement.Select(cellPoint =>  (UnitView)_playerController.gameVisualization.boardView.GetElementOnCell(cellPoint));
                bool invalidMovement = unitViews.Any(unitView => !_playerController.gameVisualization.boardView.ElementCanMove(unitView)) ||
                                   unitViews.All(unitView => unitView.playerId != _playerController.player.id);

                if (!invalidMovement) continue;
                possibleMovements.RemoveAt(i);
                i--;
            }
            return possibleMovements;
        }
    }
}
