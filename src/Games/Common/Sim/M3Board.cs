/*
 * A grid of cells stored in column-major order, with an element factory and a match calculator
 * bound to this board. Callers fill empty cells, shift elements into gaps, swap pairs and list the
 * swaps that would create a match, and each step returns the cells it touched. CheckSwap depends
 * on SwapElements both to make a trial swap and to undo it.
 */
namespace Games.Common.Sim
{ 
	using System;
	using System.Collections.Generic;
	using Framework.GameCore.Data;
	using Framework.GameCore;
	using Games.Common.Data;
	using Games.Common.Data.Actions;
	using Games.Common;

	public class M3Board : IM3Board<Element>
	{ 
		public M3Calculator<M3Board, Element> calculator;
		private List<Cell> _cells = new List<Cell>();

		private IElementFactory _elementFactory;

		public M3Board(System.Int32 columnCount, System.Int32 rowCount, IElementFactory elementFactory)
		{
			this.columnCount = columnCount;
			this.rowCount = rowCount;
			this._elementFactory = elementFactory;
			calculator = new M3Calculator<M3Board, Element>(this);
			this._cells = new List<Cell>();
			for (int column = 0; column < columnCount; column++)
			{
				for (int row = 0; row < rowCount; row++)
				{
					var cell = new Cell(column, row);
					this._cells.Add(cell);
				}
			}
		}

		public int columnCount
		{
			get;
			private set;
		}

		public bool isDisposed
		{
			get;
			private set;
		}

		public int rowCount
		{
			get;
			private set;
		}

		public virtual BoardData GetData()
		{
			var data = new BoardData
			{ 
				columnCount = columnCount,
				rowCount = rowCount,
				cells = new List<CellData>(columnCount * rowCount),
			};

			foreach (var cell in _cells)
			{
				data.cells.Add(cell.GetData());
			}
			return data;
		}

		public Cell GetCell(int col, int row)
		{

			return _cells[GetCellIndex(col, row)];
		}

		public Element GetElementOnCell(CellPoint cellPoint)
		{
			return GetCell(cellPoint.x, cellPoint.z).element;
		}


		/// <summary>
		/// The index follows the constructor's loop order: with rowCount 5, column 2 row 3 is 2*5+3
		/// = 13.
		/// </summary>
		private int GetCellIndex(int col, int row)
		{
			return (col * rowCount) + row;
		}

		/// <summary>
		/// Return filled cells
		/// </summary>
		public List<Cell> FillCells(bool initial)
		{
			// Each empty cell gets a new element from the factory, with the initial flag passed
			// through. Occupied cells are skipped, and the result is in column-major order.
			List<Cell> cells = new List<Cell>();
			for (int column = 0; column < columnCount; column++)
			{
				for (int row = 0; row < rowCount; row++)
				{
					var cell = GetCell(column, row);
					if (cell.element != null)
					{
						continue;
					}

					cell.element = _elementFactory.CreateElement(cell, initial);
					cells.Add(cell);
				}
			}

			return cells;
		}

		public virtual List<List<Cell>> ShiftElements()
		{
			return ShiftDown();
		}

		/// <summary>
		/// Each cell is tested only against its right and upper neighbour, so every adjacent pair
		/// is checked once and is returned as [cell, neighbour].
		/// </summary>
		public List<List<Cell>> LookForPossibleMoves()
		{
			var result = new List<List<Cell>>();

			for (int column = 0; column < columnCount; column++)
			{
				for (int row = 0; row < rowCount; row++)
				{
					var cell = GetCell(column, row);

					if (column < columnCount - 1)
					{
						var cellRight = GetCell(column + 1, row);
						if (CheckSwap(cell, cellRight))
						{
							var pair = new List<Cell>
							{
								cell,
								cellRight
							};
							result.Add(pair);
						}
					}

					if (row < rowCount - 1)
					{
						var cellUp = GetCell(column, row + 1);
						if (CheckSwap(cell, cellUp))
						{
							var pair = new List<Cell> { cell, cellUp };
							result.Add(pair);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Each slot is cleared before it is refilled, so Cell's occupied check never throws; a
		/// null element just moves the gap.
		/// </summary>
		public void SwapElements(Cell cell1, Cell cell2)
		{
			var element = cell1.element;
			cell1.element = null;
			cell1.element = cell2.element;
			cell2.element = null;
			cell2.element = element;
		}

		/// <summary>
		/// The board ends unchanged after the trial swap. The result is true if a run of three
		/// exists anywhere after the swap, not only through these two cells; an immovable element
		/// gives false without a trial.
		/// </summary>
		protected bool CheckSwap(Cell cell1, Cell cell2)
		{
			if (!ElementCanMove(cell1.element) || !ElementCanMove(cell2.element))
			{
				return false;
			}

			SwapElements(cell1, cell2);

			var result = calculator.LookForMatches();
			bool swapResult = result.Count > 0;


			SwapElements(cell1, cell2);

			return swapResult;
		}

		/// <summary>
		/// Walks each column from the highest row index down to row 1. An empty cell pulls the
		/// nearest movable element from a lower index and skips empty or immovable cells; each move
		/// is recorded as [source, destination]. For example, rows 0 to 3 holding A, empty, B,
		/// empty give the pairs (2,3) and (0,2), and row 1 stays empty.
		/// </summary>
		protected List<List<Cell>> ShiftDown()
		{

			List<List<Cell>> result = new List<List<Cell>>();

			for (int column = 0; column < columnCount; column++)
			{
				for (int row = rowCount - 1; row > 0; row--)
				{
					var cell = GetCell(column, row);

					if (cell.element != null)
					{
						continue;
					}
					int insertCell = row;
					for (int prevRow = row - 1; prevRow >= 0; prevRow--)
					{
						var prevCell = GetCell(column, prevRow);
						if (prevCell.element == null || !ElementCanMove(prevCell.element))
						{
							continue;
						}

						var dstCell = GetCell(column, insertCell);
						dstCell.element = prevCell.element;
						prevCell.element = null;
						var pair = new List<Cell> { prevCell, dstCell };

						result.Add(pair);
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// The same gap filling as ShiftDown, along rows: empty cells at higher column indices take
		/// the nearest movable element to their left.
		/// </summary>
		protected List<List<Cell>> ShiftRight()
		{

			List<List<Cell>> result = new List<List<Cell>>();

			for (int row = 0; row < rowCount; row++)
			{
				for( int column = columnCount- 1; column > 0; column--)
				{
					var cell = GetCell(column, row);

					if (cell.element != null)
					{
						continue;
					}
					int insertCell = column;
					for (int prevColumn = column - 1; prevColumn >= 0; prevColumn--)
					{
						var prevCell = GetCell(prevColumn, row);
						if (prevCell.element == null || !ElementCanMove(prevCell.element))
						{
							continue;
						}

						var dstCell = GetCell(insertCell, row);
						dstCell.element = prevCell.element;
						prevCell.element = null;
						var pair = new List<Cell> { prevCell, dstCell };

						result.Add(pair);
						break;
					}
				}
			}

			return result;
		}

		protected List<List<Cell>> ShiftLeft()
		{
			List<List<Cell>> result = new List<List<Cell>>();

			for (int row = 0; row < rowCount; row++)
			{
				for (int column = 0; column < columnCount - 1; column++)
				{
					var cell = GetCell(column, row);

					if (cell.element != null)
					{
						continue;
					}
					int insertCell = column;
					for (int prevColumn = column + 1; prevColumn < columnCount; prevColumn++)
					{
						var prevCell = GetCell(prevColumn, row);
						if (prevCell.element == null || !ElementCanMove(prevCell.element))
						{
							continue;
						}

						var dstCell = GetCell(insertCell, row);
						dstCell.element = prevCell.element;
						prevCell.element = null;
						var pair = new List<Cell> { prevCell, dstCell };

						result.Add(pair);
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// An override that returns false keeps an element out of shifts and possible-move checks;
		/// the base lets every element move.
		/// </summary>
		protected virtual bool ElementCanMove(Element element)
		{
			return true;
		}

		public virtual void Dispose()
		{
			if (isDisposed)
			{
				return;
			}

			isDisposed = true;
			calculator.Dispose();
			calculator = null;
			foreach(var cell in _cells)
			{
				cell.Dispose();
			}
			_cells.Clear();
			this._elementFactory = null;
		}
	}
}
