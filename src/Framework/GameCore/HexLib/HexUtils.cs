/*
 * Hex-grid math over offset coordinates (CellPoint) and cube coordinates (CubePoint), converting
 * between them for arithmetic. Neighbours come from fixed cube shifts indexed by HexDirection, and
 * CalculatePathMap floods step counts from a start cell into a PathMap that
 * FindNearestAvailableCell and PathMap.FindPath then read.
 */
using UnityEngine;
using System;
using Framework.GameCore.Data;
using System.Collections.Generic;

namespace Framework.GameCore.HexLib
{
	/// <summary>
	/// Cube coordinate; points built from a CellPoint satisfy cx + cy + cz = 0, which the
	/// three-argument constructor does not check.
	/// </summary>
	public class CubePoint
    {
        public int cx;
		public int cy;
		public int cz;
		
	    public CubePoint(int cx, int cy, int cz) {
			this.cx = cx;
			this.cy = cy;
			this.cz = cz;
		}
		
		/// <summary>
		/// Odd rows shift by one: {3,1} gives cx = 3 - (1+1)/2 = 2, cz = 1, cy = -3, while {3,0}
		/// gives (3,-3,0).
		/// </summary>
		public CubePoint(CellPoint cellPoint) 
		{
			cx = cellPoint.x - (cellPoint.z + (cellPoint.z & 1)) / 2;
			cz = cellPoint.z;
			cy = -cx - cz;
		}
		
        public CubePoint() 
		{
		}

        public CubePoint MakeClone()
        {
            return new CubePoint()
            {
                cx = cx,
                cy = cy,
                cz = cz,
            };
        }

		/// <summary>
		/// Inverse of the CellPoint constructor: (2,-3,1) maps back to x = 2 + (1+1)/2 = 3, z = 1;
		/// cy is not read.
		/// </summary>
		public CellPoint ToCellPoint() {
			return new CellPoint() {
												x = cx + (cz + (cz & 1))/2,
	                                            z = cz
			};
		}

        public override string ToString()
        {
            return "{cx=" + cx + ",cy=" + cy + ",cz=" + cz + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            CubePoint cp = obj as CubePoint;
            if ((System.Object)cp == null)
                return false;

            return cx == cp.cx && cy == cp.cy && cz == cp.cz;
        }

        public override int GetHashCode()
        {
            return cx ^ cy ^ cz;
        }

        public static bool operator ==(CubePoint left, CubePoint right)
        {
			if (object.ReferenceEquals(left, right))
				return true;
			if ((object)left == null || (object)right == null)
				return false;
            return left.cx == right.cx && left.cy == right.cy && left.cz == right.cz;
        }
		
		public static bool operator !=(CubePoint left, CubePoint right)
        {
            return !(left == right);
        }
		
        public static CubePoint operator +(CubePoint left, CubePoint right)
        {
			if ((object)left == null || (object)right == null)
				return null;
			
            return new CubePoint(left.cx+right.cx, left.cy+right.cy, left.cz+right.cz);
        }

        public static CubePoint operator -(CubePoint left, CubePoint right)
        {
			if ((object)left == null || (object)right == null)
				return null;
			
            return new CubePoint(left.cx-right.cx, left.cy-right.cy, left.cz-right.cz);
        }
    }
	

    public static class HexUtils
    {
		/// <summary>
		/// Six unit shifts, one per neighbour; list position must match each HexDirection's byte
		/// value because callers index it with (byte)dir.
		/// </summary>
		static List<CubePoint> cellNeighbourShift;
		
		static HexUtils() 
		{
			cellNeighbourShift = new List<CubePoint>() {
				new CubePoint(1, 0, -1),
				new CubePoint(1, -1, 0),
				new CubePoint(0, -1, 1),
				new CubePoint(-1, 0, 1),
				new CubePoint(-1, 1, 0),
				new CubePoint(0, 1, -1),
			};
		}
		
		/// <summary>
		/// Always returns six entries in shift order, null where the map has no cell, so positions
		/// line up with HexDirection.
		/// </summary>
		public static List<IHexCell> FindCellNeighbours(CellPoint cellPoint, IHexMap map)
		{
			var result = new List<IHexCell>();
			var cubePoint = new CubePoint(cellPoint);
			foreach(var shift in cellNeighbourShift) {
				var nearPoint = cubePoint + shift;
				var nearCell = map.GetCell(nearPoint.ToCellPoint());	// вернет null если нет
				result.Add(nearCell);
			}
			return result;
		}
		
		public static int Distance(CellPoint point1, CellPoint point2)
		{
			return Distance(new CubePoint(point1), new CubePoint(point2));
		}

		/// <summary>
		/// Largest absolute axis difference: {0,0} to {3,1} is (0,0,0) to (2,-3,1), giving
		/// max(2,3,1) = 3 steps.
		/// </summary>
		public static int Distance(CubePoint point1, CubePoint point2)
		{
            return Math.Max(Math.Max(Math.Abs(point1.cx - point2.cx), Math.Abs(point1.cy - point2.cy)), Math.Abs(point1.cz - point2.cz));
		}
		
		public static HexDirection GetDirectionToPoint(CellPoint fromPoint, CellPoint toPoint)
		{
			// Equal points have no direction, and d would be zero in the divisions below.
			if (fromPoint == toPoint)
				throw new Exception();

			var point1 = new CubePoint(fromPoint);
			var point2 = new CubePoint(toPoint);
			
			var d = Distance(fromPoint, toPoint);

			var fcx = point1.cx + (point2.cx - point1.cx) * 1.0f / d;
			var fcy = point1.cy + (point2.cy - point1.cy) * 1.0f / d;
			var fcz = point1.cz + (point2.cz - point1.cz) * 1.0f / d;
			var newcx = (int)Math.Round(fcx);
			var newcy = (int)Math.Round(fcy);
			var newcz = (int)Math.Round(fcz);
			// ось с наибольшей ошибкой округления достраивается по двум другим, иначе точка между двумя направлениями уходит с сетки
			if (Math.Abs(newcx - fcx) > Math.Abs(newcy - fcy) && Math.Abs(newcx - fcx) > Math.Abs(newcz - fcz))
				newcx = -(newcy + newcz);
			else if (Math.Abs(newcy - fcy) > Math.Abs(newcz - fcz))
				newcy = -(newcx + newcz);
			else
				newcz = -(newcx + newcy);
			
			// Example: {0,0} to {3,1} has d = 3; the point one step along, (0.67,-1,0.33), rounds
			// to (1,-1,0), which already sums to zero, so t = (1,-1,0), the shift at index 1.
			var b = new CubePoint(newcx, newcy, newcz);
			var t = b - point1;

			foreach (HexDirection dir in Enum.GetValues(typeof(HexDirection)))
			{
				if (cellNeighbourShift[ (byte)dir ] == t)
				{
					return dir;
				}
			}
			throw new Exception(t + " " + fromPoint + " " + toPoint);
		}
		
		/// <summary>
		/// passablePoints[r] holds the cells first reached in r steps, and each ring grows only
		/// from the previous one, so a cell's distance is its step count through free cells; growth
		/// stops after maxDistance rings. Away from map edges with no blocked cells, maxDistance 2
		/// marks 6 cells at 1 and 12 at 2.
		/// </summary>
		public static PathMap CalculatePathMap(HexPositionData startPos, int maxDistance, IHexMap map)
		{
			var startCell = startPos.ToCellPoint();
			var pathMap = new PathMap(startPos.MakeClone(), map);

            List<List<CellPoint>> passablePoints = new List<List<CellPoint>>();
            passablePoints.Add(new List<CellPoint>() {startCell});

            var firstPathCell = (PathCell)pathMap.GetCell(startCell);
            // The start is marked 0 without checking isFree; cells begin at -1, so any distance of
            // 0 or more means already reached.
            firstPathCell.distance = 0;

			for(int r=1;r<=maxDistance;r++) {
				var newPassablePoints = new List<CellPoint>();
				foreach(var lastCell in passablePoints[r-1]) {
					foreach (HexDirection dir in Enum.GetValues(typeof(HexDirection)))
					{
						var lastPlainCell = pathMap.GetCell(lastCell);
                        var newPlainCell = (PathCell)lastPlainCell.allNeighbours[ (byte)dir ];
						// проверяем - допустимо ли проходить через ячейку new
						if (newPlainCell == null || newPlainCell.distance >= 0 || !newPlainCell.isFree)
							continue;
						// Marked as soon as it is found, so a cell next to several cells of the
						// previous ring is added only once.
						newPlainCell.distance = r;
						newPassablePoints.Add( newPlainCell.GetCellPoint() );
					}
				}
				passablePoints.Add(newPassablePoints);
			}
			
			int cellZCount = map.cellZCount;
			int cellXCount = map.cellXCount;

			// Second pass: every unreached cell, blocked ones included, records the smallest
			// reached distance among its free neighbours, or -1 if none; e.g. neighbour distances
			// -1, 3, 2 take d through -1, 3, then 2.
			for(int jz=0;jz<cellZCount;jz++) {
				for(int jx=0;jx<cellXCount;jx++) {
					var pathCell = (PathCell)pathMap.GetCell(new CellPoint(jx, jz));
					
					if (pathCell.distance >= 0)   // if its already filled - dont do recalc
						continue;
					int d = -1;
					foreach(var neighbour in pathCell.passableNeighbours) {
						var passableNeighbour = (PathCell)neighbour;
						if (d < 0 || (passableNeighbour.distance >= 0 && passableNeighbour.distance < d)) {
							d = passableNeighbour.distance;
						}
					}
					pathCell.nearestNeighbourDistance = d;
				}
			}
				
			return pathMap;
		}
		
		public static PathCell FindNearestAvailableCell(PathMap pathMap, CellPoint cellPoint, int maxMovesWithAttack, int attackRange)
		{
			// With the target already within attackRange of the start, no move is needed, so the
			// start cell is returned.
			if (Distance(pathMap.startPoint, cellPoint) <= attackRange) {
				var cell = (PathCell)pathMap.GetCell(pathMap.startPoint);
				return cell;
			}
			
			PathCell result = null;
			int minDist = -1;
			
			var targetPoint = new CubePoint(cellPoint);
			
	        // Visits every cube offset within attackRange of the target, 3R(R+1)+1 cells, e.g. 7
	        // for R = 1; dy is clamped so that dz = -dx-dy also stays within range.
	        for(int dx = -attackRange; dx <= attackRange; dx++) {
                for(int dy = Math.Max(-attackRange, -dx-attackRange); dy <= Math.Min(attackRange, -dx+attackRange); dy++) {
                    int dz = -dx - dy;
					var np = targetPoint + new CubePoint(dx, dy, dz);
					var pathCell = (PathCell)pathMap.GetCell(np.ToCellPoint());
					if (pathCell == null || !pathCell.isFree || pathCell.distance < 0 || pathCell.distance > maxMovesWithAttack)
						continue;
					var distHere = Distance(np, targetPoint);
					// The loop bounds keep all three offsets within attackRange, so this only
					// trips if those bounds are changed.
					if (distHere > attackRange)
						throw new System.Exception(distHere + " vs " + attackRange);
					
					// Strict < keeps the first cell found among equal distances; result stays null
					// if no cell qualifies.
					if (minDist < 0 || pathCell.distance < minDist) {
						minDist = pathCell.distance;
						result = pathCell;
					}
				}
			}
			return result;
		}
    }
}
