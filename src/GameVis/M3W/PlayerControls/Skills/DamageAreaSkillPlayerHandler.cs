/*
 * Lets the player aim an area skill. A faint mark covers every board cell, and pressing on a cell
 * shows a 3 by 3 block of stronger marks centred on it, which follows the pointer while the button
 * is held. Releasing removes the block and, if the pointer is still over a cell, sends an
 * ApplySkillGameCommand for the centre cell.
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
	public class DamageAreaSkillPlayerHandler : SkillPlayerHandlerBase
	{
		private List<CellMark> _availableCellMarks = new List<CellMark>();
		/// <summary>
		/// Indexed as [column offset, row offset], each from 0 to 2 around the centre cell.
		/// </summary>
		private CellMark[,] _currentCellMarks = new CellMark[3, 3];
		private CellPoint _currentCell;
		private bool _touched;

		public DamageAreaSkillPlayerHandler(SkillType skillType, GameVisualization gameVisualization) : base(skillType, gameVisualization)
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
			// The press is handled first, so the block exists before the tracking code below reads
			// it in the same frame.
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
				// Leaving the board clears the target, so a release there sends nothing.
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
				for (int i = 0; i < 3; i++)
				{
					for (int j = 0; j < 3; j++)
					{
						// Neighbours past the board edge have no cell, so their marks are hidden.
						// Example: centre (0,0) hides the five marks whose x or z is -1.
						var cell = boardView.GetCell(new CellPoint(_currentCell.x - 1 + j, _currentCell.z - 1 + i));
						var mark = _currentCellMarks[j, i];
						mark.Show(cell != null);
						if (cell != null)
						{
							mark.Move(cell.transform.position);
						}
					}
				}
			}

			if (Input.GetMouseButtonUp(0))
			{
				for (int i = 0; i < 3; i++)
				{
					for (int j = 0; j < 3; j++)
					{
						if (_currentCellMarks[j, i] != null)
						{
							_currentCellMarks[j, i].Dispose();
							_currentCellMarks[j, i] = null;
						}
					}
				}

				_touched = false;

				TrySendTurn();
			}
		}

		private void OnCellTouched(CellView cellView)
		{
			_touched = true;
			_currentCell = cellView.pos.MakeClone();

			var boardView = _gameVisualization.boardView;
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					var cell = boardView.GetCell(new CellPoint(_currentCell.x - 1 + j, _currentCell.z - 1 + i));
					// Off-board marks are created hidden at the origin, so the array stays full
					// while a press is active.
					var cellMark = new CellMark(cell != null ? cell.transform.position : Vector3.zero, new Color(1, 0, 1, 0.5f));
					cellMark.Show(cell != null);
					_currentCellMarks[j, i] = cellMark;
				}
			}
		}

		private void TrySendTurn()
		{
			// No command is sent when the release happened outside the board.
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
			if (isDisposed) return;

			foreach (var cellMark in _availableCellMarks) {
				cellMark.Dispose();
			}
			_availableCellMarks.Clear();
			
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					if (_currentCellMarks[j, i] != null)
					{
						_currentCellMarks[j, i].Dispose();
						_currentCellMarks[j, i] = null;
					}
				}
			}

			base.Dispose();
		}
	}
}
