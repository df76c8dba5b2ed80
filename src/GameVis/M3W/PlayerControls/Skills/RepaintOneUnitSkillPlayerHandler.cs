/*
 * Lets the local player aim a cell-targeted skill by pressing, dragging and releasing over the
 * board, then sends the chosen cell as an ApplySkillGameCommand with CellSkillApplyData. Start
 * puts a faint mark on every board cell. A press on a cell creates a stronger mark that follows
 * the pointer while the button is held, and the release sends whatever cell is under the pointer
 * at that moment. Update runs through the base class registration, and a release away from every
 * cell sends nothing.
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
    public class RepaintOneUnitSkillPlayerHandler : SkillPlayerHandlerBase
    {
        private CellMark _currentCellMark;
        private CellPoint _currentCell;
        private bool _touched;
        /// <summary>
        /// Quarter-alpha magenta marks, one per board cell, created in Start and freed only in
        /// Dispose.
        /// </summary>
        private List<CellMark> _availableCellMarks = new List<CellMark>();

        public RepaintOneUnitSkillPlayerHandler(SkillType skillType, GameVisualization gameVisualization) : 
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
            // The press check comes before the _touched test, so tracking begins on the same call
            // as the press. A press that lands off the board leaves _touched false, and the rest
            // of the method is skipped.
            if (Input.GetMouseButtonDown(0))//touch start
            {
                var cellView = _gameVisualization.boardView.GetCellUnderMouse();
                if (cellView != null)
                    OnCellTouched(cellView);
            }

            if (!_touched)
                return;

            var currentCellView = _gameVisualization.boardView.GetCellUnderMouse();
            // Moving off the board clears the target, so a release there cancels the skill. Moving
            // back onto a cell sets the target again.
            if (currentCellView == null)
            {
                _currentCell = null;
                _currentCellMark.Show(false);
            }
            else
            {
                _currentCell = currentCellView.pos.MakeClone();
                _currentCellMark.Show(true);
                _currentCellMark.Move(currentCellView.transform.position);
            }
            
            if (Input.GetMouseButtonUp(0))//touch end
            {
                if (_currentCellMark != null)
                {
                    _currentCellMark.Dispose();
                    _currentCellMark = null;
                }

                // _touched is cleared before sending, so later calls ignore the pointer until a
                // new press starts over.
                _touched = false;
                TrySendTurn();
            }
        }

        private void OnCellTouched(CellView cellView)
        {
            _touched = true;
            _currentCell = cellView.pos.MakeClone();

            _currentCellMark = new CellMark(cellView.transform.position, new Color(1, 0, 1, 0.5f));
        }

        private void TrySendTurn()
        {
            // Null here means the button was released with no cell under the pointer.
            if (_currentCell == null)
                return;

            var command = new ApplySkillGameCommand
            {
                playerId = _gameVisualization.appPlayerController.player.id,
                data = new CellSkillApplyData
                {
                    id = skillType.id,
                    cellPoint = _currentCell.MakeClone()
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

            if (_currentCellMark != null)
            {
                _currentCellMark.Dispose();
                _currentCellMark = null;
            }

            base.Dispose();
        }
    }
}
