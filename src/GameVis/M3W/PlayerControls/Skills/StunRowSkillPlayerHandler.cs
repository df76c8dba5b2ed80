/*
 * Lets the local player target a whole board row by press, drag and release, and sends its index
 * as RowSkillApplyData. Start puts a faint mark on every cell. A press creates one stronger mark
 * per column of the touched row, each shown only where a unit of the local player stands, and
 * dragging moves that strip to the hovered row. On release the strip is freed, and the row is sent
 * only if it holds at least one of the player's units.
 */
using System.Collections.Generic;
using ClientFramework;
using ClientFramework.App;
using Framework.Common.Tasks;
using Framework.GameCore.Data;
using GameVis.Common;
using GameVis.Common.Marks;
using Games.M3W.Data.Commands;
using Games.M3W.Data.Skills.ApplyData;
using Games.M3W.Data.Static;
using UnityEngine;

namespace GameVis.M3W.PlayerControls.Skills
{
    public class StunRowSkillPlayerHandler : SkillPlayerHandlerBase
    {
        private CellPoint _currentCell;
        private bool _touched;
        private List<CellMark> _availableCellMarks = new List<CellMark>();
        /// <summary>
        /// One mark per column, at index x for column x. OnCellTouched fills it and it is emptied
        /// on release or in Dispose. Update indexes it by x, which relies on it holding columnCount
        /// entries while _touched is set.
        /// </summary>
        private List<CellMark> _currentCellMarks = new List<CellMark>();

        public StunRowSkillPlayerHandler(SkillType skillType, GameVisualization gameVisualization) : 
            base(skillType, gameVisualization) { }

        public override void Start()
        {
            base.Start();
            foreach (var cell in _gameVisualization.boardView.cells)
            {
                var mark = new CellMark(cell.transform.position, new Color(1, 0, 1, 0.25f));
                _availableCellMarks.Add(mark);
            }
        }

        protected override void Update()
        {
            if (Input.GetMouseButtonDown(0))//touch start
            {
                var cellView = _gameVisualization.boardView.GetCellUnderMouse();
                if (cellView != null)
                    OnCellTouched(cellView);
            }

            if (!_touched)
                return;

            var currentCellView = _gameVisualization.boardView.GetCellUnderMouse();
            if (currentCellView == null)
            {
                // Off the board every strip mark is hidden and the target cleared, so a release
                // there sends nothing.
                _currentCell = null;
                foreach (var m in _currentCellMarks)
                    m.Show(false);
            }
            else
            {
                // The row is the z of the hovered cell; x runs across all columns to re-place and
                // re-filter the existing marks.
                _currentCell = currentCellView.pos.MakeClone();
                var boardView = _gameVisualization.boardView;
                var playerId = _gameVisualization.appPlayerController.player.id;
                for (int x = 0; x < _gameVisualization.boardView.columnCount; x++)
                {
                    var cv = boardView.GetCell(new CellPoint(x, _currentCell.z));
                    var mark = _currentCellMarks[x];
                    UnitView unitView = (UnitView) boardView.GetElementOnCell(new CellPoint(x, _currentCell.z));
                    // Example: with columnCount 4, hovered row z 2 and a local unit only at (1,2),
                    // the marks for x 0, 2 and 3 hide and mark 1 shows over that cell.
                    mark.Show(unitView != null && unitView.playerId == playerId);
                    mark.Move(cv.transform.position);
                }
            }
            
            if (Input.GetMouseButtonUp(0))//touch end
            {
                // The strip is freed before TrySendTurn, which checks the board itself rather than
                // the marks.
                foreach(var mark in _currentCellMarks)
                    mark.Dispose();
                _currentCellMarks.Clear();

                _touched = false;
                TrySendTurn();
            }
        }

        private void OnCellTouched(CellView cellView)
        {
            _touched = true;
            _currentCell = cellView.pos.MakeClone();

            var boardView = _gameVisualization.boardView;
            var playerId = _gameVisualization.appPlayerController.player.id;
            for (int x = 0; x < _gameVisualization.boardView.columnCount; x++)
            {
                var cv = boardView.GetCell(new CellPoint(x, _currentCell.z));
                var mark = new CellMark(cv.transform.position, new Color(1, 0, 1, 0.5f));
                UnitView unitView = (UnitView) boardView.GetElementOnCell(new CellPoint(x, _currentCell.z));
                mark.Show(unitView != null && unitView.playerId == playerId);
                _currentCellMarks.Add(mark);
            }
        }

        private void TrySendTurn()
        {
            if (_currentCell == null)
                return;

            // Scans the row and stops at the first unit owned by the local player. A row with only
            // enemy units or empty cells is not sent.
            bool canSend = false;
            var boardView = _gameVisualization.boardView;
            var playerId = _gameVisualization.appPlayerController.player.id;
            for (int x = 0; x < _gameVisualization.boardView.columnCount; x++)
            {
                UnitView unitView = (UnitView) boardView.GetElementOnCell(new CellPoint(x, _currentCell.z));
                if (unitView != null && unitView.playerId == playerId)
                {
                    canSend = true;
                    break;
                }
            }

            if (!canSend)
                return;

            var command = new ApplySkillGameCommand
            {
                playerId = _gameVisualization.appPlayerController.player.id,
                data = new RowSkillApplyData
                {
                    id = skillType.id,
                    row = _currentCell.z
                }
            };

            _gameVisualization.SendPlayerTurn(command);
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            foreach (var mark in _availableCellMarks)
                mark.Dispose();
            _availableCellMarks.Clear();

            // Disposing in the middle of a drag still frees the strip marks.
            foreach (var mark in _currentCellMarks)
                mark.Dispose();
            _currentCellMarks.Clear();

            base.Dispose();
        }
    }
}
