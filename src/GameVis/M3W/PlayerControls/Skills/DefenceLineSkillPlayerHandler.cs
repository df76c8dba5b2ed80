/*
 * Lets the player aim a skill at one board column. Pressing on a cell builds one mark per row of
 * that column, visible only where the player's own unit stands. While the button is held, the
 * marks follow the column under the pointer. On release the marks are removed, and a
 * LineSkillApplyData command with the column index is sent, but only if that column holds at least
 * one of the player's units.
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
	public class DefenceLineSkillPlayerHandler : SkillPlayerHandlerBase
	{
		private CellPoint _currentCell;
		private bool _touched;
		private List<CellMark> _availableCellMarks = new List<CellMark>();
		/// <summary>
		/// Holds one mark per row, indexed by row, so its length equals rowCount while a press is
		/// active.
		/// </summary>
		private List<CellMark> _currentCellMarks = new List<CellMark>();

		public DefenceLineSkillPlayerHandler(SkillType skillType, GameVisualization gameVisualization) : base(skillType, gameVisualization)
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
				_currentCell = null;
				foreach (var cellMark in _currentCellMarks)
				{
					cellMark.Show(false);
				}
			}
			else
			{
				_currentCell = cellUnderMouse.pos.MakeClone();
				var boardView = _gameVisualization.boardView;
                int playerId = _gameVisualization.appPlayerController.player.id;
				// Only the column changes as the pointer moves, and the row index i selects both
				// the cell and its mark. Example: a pointer on x=2 with five rows checks cells
				// (2,0) to (2,4).
				for (int i = 0; i < _gameVisualization.boardView.rowCount; i++)
                
				{
					var cell = boardView.GetCell(new CellPoint(_currentCell.x, i));
					var mark = _currentCellMarks[i];
					UnitView element = (UnitView)boardView.GetElementOnCell(new CellPoint(_currentCell.x, i));
					// Marks show only over the player's own units, so empty and enemy cells stay
					// unmarked.
					mark.Show(element != null && element.playerId == playerId);
					mark.Move(cell.transform.position);
				}
			}

			if (Input.GetMouseButtonUp(0))
			{
				// The marks are disposed and the list is emptied on every release, so the next
				// press rebuilds it.
				foreach (var cellMark in _currentCellMarks)
				{
					cellMark.Dispose();
				}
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
            int playerId = _gameVisualization.appPlayerController.player.id;
            for (int i = 0; i < _gameVisualization.boardView.rowCount; i++)
			{
				var cell = boardView.GetCell(new CellPoint(_currentCell.x, i));
				var cellMark = new CellMark(cell.transform.position, new Color(1, 0, 1, 0.5f));
                var element = (UnitView)boardView.GetElementOnCell(new CellPoint(_currentCell.x, i));
                cellMark.Show(element != null && element.playerId == playerId);
				_currentCellMarks.Add(cellMark);
			}
		}

		private void TrySendTurn()
		{
			// A release outside the board leaves no target, so no command is sent.
			if (_currentCell == null) return;

			// This check repeats the mark rule: the column must hold at least one of the player's
			// units, or the command is not sent.
			bool canApplySkillOnColumn = false;
			var boardView = _gameVisualization.boardView;
			var playerId = _gameVisualization.appPlayerController.player.id;
			for (int i = 0; i < _gameVisualization.boardView.rowCount; i++)
			{
				var element = (UnitView)boardView.GetElementOnCell(new CellPoint(_currentCell.x, i));
				if (element != null && element.playerId == playerId)
				{
					canApplySkillOnColumn = true;
					break;
				}
			}

			if (!canApplySkillOnColumn) return;

			var turnCommand = new ApplySkillGameCommand
			{
				playerId = _gameVisualization.appPlayerController.player.id,
				data = new LineSkillApplyData
				{
					id = skillType.id,
					column = _currentCell.x
				}
			};
			_gameVisualization.SendPlayerTurn(turnCommand);
		}

		public override void Dispose()
		{
			// Both mark lists are released here in case the handler is disposed in the middle of a
			// press.
			if (isDisposed) return;

			foreach (var cellMark in _availableCellMarks) {
				cellMark.Dispose();
			}
			_availableCellMarks.Clear();
			
			foreach (var cellMark in _currentCellMarks)
			{
				cellMark.Dispose();
			}
			_currentCellMarks.Clear();
			
			base.Dispose();
		}
	}
}
