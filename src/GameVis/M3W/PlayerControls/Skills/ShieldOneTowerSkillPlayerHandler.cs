/*
 * Lets the local player select one of the towers by press, drag and release, and sends
 * TowerSkillApplyData naming the tower's row and owning player id. Start casts the local player to
 * PlayerView and puts a faint mark on each of its towers. The press adds a stronger mark that
 * Update keeps over the hovered tower. The release sends the tower hovered at that moment.
 */
using System.Collections.Generic;
using ClientFramework;
using ClientFramework.App;
using Framework.Common.Tasks;
using Framework.GameCore.Data;
using GameVis.Common;
using GameVis.Common.Marks;
using Games.Common;
using Games.M3W.Data.Commands;
using Games.M3W.Data.Skills.ApplyData;
using Games.M3W.Data.Static;
using UnityEngine;

namespace GameVis.M3W.PlayerControls.Skills
{
    public class ShieldOneTowerSkillPlayerHandler : SkillPlayerHandlerBase
    {
        private CellMark _currentCellMark;
        private TowerView _currentTower;
        private bool _touched;
        /// <summary>
        /// Faint marks over the local player's towers; selection itself is whatever
        /// GetTowerUnderMouse returns.
        /// </summary>
        private List<CellMark> _availableCellMarks = new List<CellMark>();

        public ShieldOneTowerSkillPlayerHandler(SkillType skillType, GameVisualization gameVisualization) : base(skillType, gameVisualization) { }

        public override void Start()
        {
            base.Start();
            var playerView = (PlayerView)_gameVisualization.appPlayerController.player;
            foreach (var tower in playerView.towers)
            {
                var mark = new CellMark(tower.transform.position, new Color(1, 0, 1, 0.25f));
                _availableCellMarks.Add(mark);
            }
        }

        protected override void Update()
        {
            // The cast gives access to GetTowerUnderMouse on this game's BoardView.
            BoardView boardView = (BoardView)_gameVisualization.boardView;

            if (Input.GetMouseButtonDown(0))//touch start
            {
                var towerView = boardView.GetTowerUnderMouse();
                if (towerView != null)
                    OnTowerTouched(towerView);
            }

            if (!_touched)
                return;

            var currentTower = boardView.GetTowerUnderMouse();
            // Off every tower the target is cleared and the mark hidden, so a release here sends
            // nothing.
            if (currentTower == null)
            {
                _currentTower = null;
                _currentCellMark.Show(false);
            }
            else
            {
                _currentTower = currentTower;
                _currentCellMark.Show(true);
                _currentCellMark.Move(_currentTower.transform.position);
            }

            if (Input.GetMouseButtonUp(0))//touch end
            {
                if (_currentCellMark != null)
                {
                    // Frees only the drag mark; the faint tower marks last until Dispose.
                    _currentCellMark.Dispose();
                    _currentCellMark = null;
                }

                _touched = false;
                TrySendTurn();
            }
        }

        private void OnTowerTouched(TowerView towerUnderMouse)
        {
            _touched = true;
            _currentTower = towerUnderMouse;

            // Half alpha so it stands out over the quarter-alpha tower marks; recreated on every
            // press.
            _currentCellMark = new CellMark(_currentTower.transform.position, new Color(1, 0, 1, 0.5f));
        }

        private void TrySendTurn()
        {
            // Null when no tower was hovered at release.
            if (_currentTower == null)
                return;

            var command = new ApplySkillGameCommand
            {
                playerId = _gameVisualization.appPlayerController.player.id,
                data = new TowerSkillApplyData()
                {
                    id = skillType.id,
                    towerRow = _currentTower.row,
                    towerPlayer = _currentTower.playerId
                }
            };

            _gameVisualization.SendPlayerTurn(command);
        }

        public override void Dispose()
        {
            // Extra Dispose calls stop here. base.Dispose runs last as it nulls _gameVisualization
            // and skillType.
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
