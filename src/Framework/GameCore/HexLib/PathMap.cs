/*
 * Grid of PathCells copying another hex map's size and free flags, plus the start of a search.
 * After HexUtils.CalculatePathMap fills in distances, FindPath walks back from a target to the
 * start and GetAvailableCells lists the reached cells.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using Framework.GameCore.Data;
using System.Linq;

namespace Framework.GameCore.HexLib
{
	public class PathMap : IHexMap
	{
        private List<PathCell> _cells = new List<PathCell>();

        public PathMap(HexPositionData startPos, IHexMap map)
        {
            this.cellXCount = map.cellXCount;
            this.cellZCount = map.cellZCount;
            this.startPosition = startPos;
            this.startPoint = startPos.ToCellPoint();

            // Cells are added z-outer, x-inner, so list position equals x + z * cellXCount, the
            // index GetCell uses.
            _cells = new List<PathCell>(cellXCount * cellZCount);
            for(int jz=0;jz<cellZCount;jz++) {
                for(int jx=0;jx<cellXCount;jx++) {
					var cellPoint = new CellPoint(jx,jz);
					var origCell = map.GetCell(cellPoint);
					var pathCell = new PathCell(cellPoint, origCell.isFree);
					_cells.Add(pathCell);
                }
            }
			foreach(var cell in _cells) {
				cell.Initialize(this);   // после создания всех ячеек - прописываем ссылки на соседей
			}
		}

        public HexPositionData startPosition { get; private set; }
		public CellPoint startPoint { get; private set; }

        public int cellXCount { get; protected set; }
        public int cellZCount { get; protected set; }

        public IHexCell GetCell(CellPoint cellPoint) 
        {
            if (cellPoint.x < 0 || cellPoint.x >= cellXCount ||
                cellPoint.z < 0 || cellPoint.z >= cellZCount)
            {
                return null;
            }
            // Row-major index: on a 10-wide map {3,2} sits at 3 + 2*10 = 23.
            int jk = cellPoint.x + cellPoint.z * cellXCount;
            return _cells[jk];
        }

		public List<HexPositionData> FindPath(CellPoint targetPoint)
		{
			var targetCell = (PathCell)GetCell(targetPoint);
			if (targetCell == null || targetCell.distance < 0)
				return null;

			if (targetPoint == this.startPoint)
			{
				return new List<HexPositionData>() {this.startPosition.MakeClone()};
			}

			var cellList = new List<CellPoint>();
			cellList.Add(targetPoint.MakeClone());

			var curCell = GetCell(targetPoint);
			// Each iteration steps back by taking the first free neighbour whose distance is
			// positive and below jk; the start, at distance 0, is never added, so cellList ends
			// one step from it.
			for(int jk = targetCell.distance ; jk > 0 ; jk--) {
				foreach(var nc in curCell.passableNeighbours) {
					var pn = (PathCell)nc;
					if (pn.distance > 0 && pn.distance < jk) {
						curCell = pn;
						cellList.Add(curCell.GetCellPoint());
						break;
					}
				}
			}

			cellList.Reverse();

			var prev = this.startPoint;
			var result = new List<HexPositionData>(cellList.Count);
			HexDirection direction = HexDirection.E;
			// Each entry stands on the previous cell facing the next one, and the last entry
			// stands on the target with the last heading. A target at distance 2 gives [c1,
			// target] and results start facing c1, c1 facing target, then the target: three
			// entries.
			foreach(var cell in cellList) 
			{
				direction = HexUtils.GetDirectionToPoint(prev, cell);
				var hex = new HexPositionData(prev, direction);
				result.Add(hex);
				prev = cell;
			}
			
			var endHex = new HexPositionData(prev, direction);
			result.Add(endHex);
			
			return result;
		}
		
		public List<PathCell> GetAvailableCells()
		{
			// distance > 0 leaves out the start cell as well as unreached ones.
			return _cells.Where(o => o != null && o.distance > 0).ToList();
		}
	}
}
