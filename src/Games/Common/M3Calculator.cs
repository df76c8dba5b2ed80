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
			
			for( int x = 0;x < _board.rowCount; x++)
			{
				for (int y = 0;y < _board.columnCount - 2; y++)
				{
					var matchHoriz = GetMatchHoriz(y,x);
					if (matchHoriz.Count > 2)
					{
						result.Add(matchHoriz);
						y+= matchHoriz.Count - 1;
					}
				}
			}
			
			for (int y = 0;y < _board.columnCount; y++)
			{
				for( int x = 0;x < _board.rowCount- 2; x++)
				{
					var matchVert = GetMatchVert(y,x);
					if (matchVert.Count > 2)
					{
						result.Add(matchVert);
						x+= matchVert.Count - 1;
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
