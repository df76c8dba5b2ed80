/*
 * Turns mouse input on the board into swap commands for the local player. Pressing a movable
 * element selects it and marks its cell, and pressing or dragging onto an orthogonal neighbour
 * tries the swap. A swap is checked by exchanging the two elements' cell points, asking the
 * board's calculator for matches and exchanging them back. A valid swap goes out through
 * SendPlayerTurn, while an invalid one plays a WrongSwapAnim that blocks input until it completes.
 * Enabling or disabling the GameObject clears the selection.
 */
using System.Collections.Generic;
using ClientFramework;
using Framework.Common.Tasks;
using Framework.GameCore.Data;
using Games.Common;
using Games.Common.Data.Commands;
using GameVis.Common.Marks;
using UnityEngine;

namespace GameVis.Common.PlayerControls
{
	public class M3DefaultPlayerHandler : BasePumpBehaviour
	{
		protected M3AppPlayerController _playerController;

		protected ElementView _selectedElement;

        /// <summary>
        /// Keyed by cell position. ResetTurn disposes every mark, which returns its view to the
        /// pool.
        /// </summary>
        protected Dictionary<CellPoint, CellMark> _selectionMarks = new Dictionary<CellPoint, CellMark>();

		private WrongSwapAnim _wrongSwapAnim;

		/// <summary>
		/// Set after a press that selects an element, and cleared on mouse release or disable.
		/// While it is set, dragging over a neighbouring element triggers the swap.
		/// </summary>
		private bool _touched;

		public void Initialize(M3AppPlayerController playerController)
		{
			_playerController = playerController;

			Initialize();

			gameObject.SetActive(false);
		}

		protected override bool Initialize()
		{
			if (!base.Initialize())
			{
				return false;
			}

			return true;
		}

		protected override void OnEnable()
		{
			ResetTurn();
		}

		protected override void OnDisable()
		{
			if (_wrongSwapAnim != null)
			{
				_wrongSwapAnim.Dispose();
				_wrongSwapAnim = null;
			}

			_touched = false;

			ResetTurn();
		}

		protected void ResetTurn()
		{
			foreach (var kv in _selectionMarks)
			{
				kv.Value.Dispose();
			}
			_selectionMarks.Clear();

			_selectedElement = null;
		}

		// Update is called once per frame
		protected override void Update()
		{
			// While the wrong-swap animation runs, the whole frame's input is ignored. Once it
			// completes, the animation is released and the selection is cleared.
			if (_wrongSwapAnim != null)
			{
				if (_wrongSwapAnim.state != TaskState.Complete)
				{
					return;
				}

				_wrongSwapAnim.Dispose();
				_wrongSwapAnim = null;

				ResetTurn();
			}
			if (Input.GetMouseButtonUp(0))
			{
				_touched = false;
			}

			var boardView = _playerController.gameVisualization.boardView;
			// Drag path: it fires only when the hovered element differs from the selected one and
			// M3Utils.IsNeighbourCell accepts the pair.
			if (_touched)
			{
				var cellView = boardView.GetCellUnderMouse();
				if (cellView != null)
				{
					var element = boardView.GetElementOnCell(cellView.pos);
					if (_selectedElement != null && element != null && element != _selectedElement)
					{
						if (M3Utils.IsNeighbourCell(_selectedElement.cellPoint, element.cellPoint))
						{
							TrySwap(_selectedElement, element);
						}
					}
				}
			}
			// A fresh press is handled after the drag check, in the same frame.
			if (Input.GetMouseButtonDown(0))
			{
				var cellView = boardView.GetCellUnderMouse();
				if (cellView != null)
				{
					OnCellTouched(cellView);
				}
			}
		}

		/// <summary>
		/// The first press on a movable element sets the selection, fails the adjacency test
		/// against itself (distance 0), and reaches ResetTurn, which clears the selection before
		/// the mark and selection are set again. With (2,3) selected, pressing (2,4) tries a swap,
		/// pressing (4,4) moves the selection there, and pressing the selected element clears it.
		/// </summary>
		protected virtual void OnCellTouched(CellView cellView)
		{
			if (_wrongSwapAnim != null)
			{
				return;
			}

			Debug.Log("Click on cell " + cellView.pos);
			var element = _playerController.gameVisualization.boardView.GetElementOnCell(cellView.pos);
			if (element == null || !_playerController.gameVisualization.boardView.ElementCanMove(element))
			{
				ResetTurn();
				return;
			}

			if (_selectedElement == element)
			{
				ResetTurn();
				return;
			}

			if (_selectedElement == null)
			{
				_selectedElement = element;
			}

			// Adjacency means the same x with z differing by exactly 1, or the same z with x
			// differing by exactly 1. Diagonals do not count.
			if (_selectedElement.cellPoint.x == element.cellPoint.x &&
				Mathf.Abs(_selectedElement.cellPoint.z - element.cellPoint.z) == 1
				||
				_selectedElement.cellPoint.z == element.cellPoint.z &&
				Mathf.Abs(_selectedElement.cellPoint.x - element.cellPoint.x) == 1
			)
			{
				TrySwap(_selectedElement, element);
				return;
			}

			ResetTurn();

			var cellMark = new CellMark(cellView.transform.position, new Color32(255, 0, 255, 128));
			_selectionMarks.Add(cellView.pos, cellMark);

			_selectedElement = element;

			_touched = true;
		}

		protected virtual void TrySwap(ElementView element1, ElementView element2)
		{
			var allCells = new List<CellPoint>
			{
				element1.cellPoint.MakeClone(),
				element2.cellPoint.MakeClone(),
			};
			// The selection and marks are cleared before either outcome, so a failed swap also
			// starts from an empty selection.
			ResetTurn();

			if (!CheckSwap(allCells[0], allCells[1]))
			{
				_wrongSwapAnim = new WrongSwapAnim(allCells, _playerController.gameVisualization);
				_wrongSwapAnim.Start();
				return;
			}

			var commandData = new SwapGameCommand()
			{
				playerId = _playerController.player.id,
				cells = allCells
			};

			_playerController.gameVisualization.SendPlayerTurn(commandData);
		}

		/// <summary>
		/// Each cell is paired only with its right and upper neighbours, so every adjacent pair is
		/// tested once. An 8×8 board gives 7·8 + 8·7 = 112 checks. Each valid pair is returned as a
		/// two-element list.
		/// </summary>
		public virtual List<List<CellPoint>> LookForPossibleMoves()
		{
			var result = new List<List<CellPoint>>();
			var boardView = _playerController.gameVisualization.boardView;
			var temp = new List<CellPoint>();
			for (var x = 0; x < boardView.columnCount; x++)
			{
				for (var y = 0; y < boardView.rowCount; y++)
				{
					var cell = new CellPoint(x, y);
					if (x < boardView.columnCount - 1)
					{
						var right = new CellPoint(x + 1, y);
						if (CheckSwap(cell, right))
						{
							temp = new List<CellPoint>();
							temp.Add(cell);
							temp.Add(right);
							result.Add(temp); 
						}
					}
					if (y < boardView.rowCount - 1)
					{
						var up = new CellPoint(x, y + 1);
						if (CheckSwap(cell, up))
						{
							temp = new List<CellPoint>();
							temp.Add(cell);
							temp.Add(up);
							result.Add(temp);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Returns false if either cell is empty. The exchange is undone right after
		/// LookForMatches, so the board view ends as it started.
		/// </summary>
		private bool CheckSwap(CellPoint cellPoint1, CellPoint cellPoint2)
		{
			var boardView = _playerController.gameVisualization.boardView;
			var element1 = boardView.GetElementOnCell(cellPoint1);
			var element2 = boardView.GetElementOnCell(cellPoint2);
			if (element1 == null || element2 == null)
			{
				return false;
			}

			//swapping it temporary
			var tmp = element1.cellPoint;
			element1.cellPoint = element2.cellPoint;
			element2.cellPoint = tmp;

			var hasMatch = boardView.calculator.LookForMatches().Count > 0;

			//resetting back
			tmp = element1.cellPoint;
			element1.cellPoint = element2.cellPoint;
			element2.cellPoint = tmp;

			return hasMatch;
		}

		/// <summary>
		/// Stops any running animation and disposes the selection marks before dropping the
		/// controller reference.
		/// </summary>
		public override void Dispose()
		{
			if (isDisposed)
			{
				return;
			}

			if (_wrongSwapAnim != null)
			{
				_wrongSwapAnim.Dispose();
				_wrongSwapAnim = null;
			}

			ResetTurn();

			_playerController = null;

			base.Dispose();
		}
	}
}
