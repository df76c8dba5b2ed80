/*
 * Lets the player aim a skill at one cell and sends it as an ApplySkillGameCommand with
 * CellSkillApplyData. Start puts a faint mark on every board cell. A press creates a stronger mark
 * that follows the pointer, and release removes it and targets the last cell under the pointer.
 */
using Framework.GameCore.Data;
using Games.M3W.Data;
using Games.M3W.Data.Commands;
using Games.M3W.Data.Skills;
using Games.M3W.Data.Skills.ApplyData;
using Games.M3W.Data.Static;
using GameVis.Common;
using GameVis.Common.Marks;
using System.Collections.Generic;
using UnityEngine;

namespace GameVis.M3W.PlayerControls.Skills
{
	public class PromoteOneUnitSkillPlayerHandler : SkillPlayerHandlerBase
	{
		private List<CellMark> _availableCellMarks = new List<CellMark>();
		private CellMark _currentCellMark;
		private CellPoint _currentCell;
		private bool _touched;

		public PromoteOneUnitSkillPlayerHandler(SkillType skillType, GameVisualization gameVisualization) : base(skillType, gameVisualization)
		{
		}

		public override void Start()
		{
			base.Start();
			foreach (var cellView in _gameVisualization.boardView.cells)
			{
				var cellMark = new CellMark(cellView.transform.position, new Color(1, 0, 1, 0.25f));
				_availableCellMarks.Add(cellMark);
			}
		}

		protected override void Update()
		{
			// The press is processed before the tracking code, which relies on _currentCellMark
			// being set once _touched is true.
			if (Input.GetMouseButtonDown(0))
			{
				var cellview = _gameVisualization.boardView.GetCellUnderMouse();
				if (cellview != null)
				{
					OnCellTouched(cellview);
				}
			}

			if (!_touched) return;

			var cellUnderMouse = _gameVisualization.boardView.GetCellUnderMouse();
			if (cellUnderMouse == null)
			{
				// Off the board, the target is cleared and the mark hidden, so a release there
				// sends nothing.
				_currentCell = null;
				_currentCellMark.Show(false);
			}
			else
			{
				_currentCell = cellUnderMouse.pos.MakeClone();
				_currentCellMark.Show(true);
				_currentCellMark.Move(cellUnderMouse.transform.position);
			}

			if (Input.GetMouseButtonUp(0))
			{
				if (_currentCellMark != null)
				{
					_currentCellMark.Dispose();
					_currentCellMark = null;
				}
				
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
			// A null cell means the release happened outside the board.
			if (_currentCell == null) return;
			
			var turnCommand = new ApplySkillGameCommand
			{
				playerId = _gameVisualization.appPlayerController.player.id,
				data = new CellSkillApplyData
				{
					id = skillType.id,
					cellPoint = _currentCell.MakeClone()
				}
			};
			_gameVisualization.SendPlayerTurn(turnCommand);
		}

		public override void Dispose()
		{
			// Releases the board-wide marks and any mark from a press still in progress.
			if (isDisposed) return;

			foreach (var cellMark in _availableCellMarks) {
				cellMark.Dispose();
			}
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
