/*
 * Finds runs of three or more same-colored elements on any board that exposes row and column
 * counts and per-cell elements. LookForMatches scans every row left to right, then every column,
 * and calls GetMatchHoriz or GetMatchVert from each start cell. It keeps only runs of at least
 * three, and points are built as (column, row).
 */
using System.Collections.Generic;
using Framework.GameCore.Data;

namespace Games.Common 
{
	public class M3Calculator<TM3Board,TElement> where TM3Board:IM3Board<TElement> where TElement:IM3Element
	{
		
		private TM3Board _board;

		public M3Calculator(TM3Board board)
		{
			_board = board;
		}

		public List<List<CellPoint>> LookForMatches()
		{
			var result = new List<List<CellPoint>>();
			
			for( int row = 0;row < _board.rowCount; row++)
			{
				// A run needs three cells, so starting columns stop at columnCount - 3. After a
				// match the index jumps to the run's last cell: a run of four at columns 1 to 4
				// sets column to 4, and the loop resumes at 5, so the run's tail is never reported
				// again.
				for (int column = 0;column < _board.columnCount - 2; column++)
				{
					var matchHoriz = GetMatchHoriz(column,row);
					if (matchHoriz.Count > 2)
					{
						result.Add(matchHoriz);
						column+= matchHoriz.Count - 1;
					}
				}
			}
			
			for (int column = 0;column < _board.columnCount; column++)
			{
				for( int row = 0;row < _board.rowCount- 2; row++)
				{
					var matchVert = GetMatchVert(column,row);
					if (matchVert.Count > 2)
					{
						result.Add(matchVert);
						row+= matchVert.Count - 1;
					} 
				}
			}
			return result;
		}

		protected List<CellPoint> GetMatchVert(int col, int row)
		{
			var cellPoint = new CellPoint(col,row);
			
			var result = new List<CellPoint>();
			result.Add( cellPoint);
			var element = _board.GetElementOnCell(cellPoint);
			if (element == null)
			{
				return result;
			}
			for (int y = 1; row + y < _board.rowCount; y++)
			{
				var el = new  CellPoint(col,row+ y);
				var elementNext = _board.GetElementOnCell(el);
				if ( elementNext != null && element.GetColor() == elementNext.GetColor())
				{
					result.Add(el);
				}
				else
				{
					return result;
				}
			}
			return result;
		}

		protected List<CellPoint> GetMatchHoriz(int col, int row)
		{
			var cellPoint = new CellPoint(col,row);
			var result = new List<CellPoint>();
			result.Add( cellPoint);
			var element = _board.GetElementOnCell(cellPoint);

			if (element == null)
			{
				return result;
			}
			for (int y = 1; col + y < _board.columnCount; y++)
			{
				var el = new CellPoint(col+y,row);
				var elementNext = _board.GetElementOnCell(el);
				if (elementNext != null && element.GetColor() == elementNext.GetColor())
				{
					result.Add(el);
				}
				else
				{
					return result;
				}
			}
			return result;
		}
		
		public void Dispose()
		{
			_board = default(TM3Board);
		}
	}
}
