/*
 * Per-cell search state: a private copy of its coordinate and free flag, its six neighbours, and
 * distances filled in by CalculatePathMap.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Framework.GameCore.Data;

namespace Framework.GameCore.HexLib
{
	public class PathCell : IHexCell
	{
        private CellPoint _cellPoint;

		// distance from starting cell
		public int distance = -1;
		public int nearestNeighbourDistance = -1;
		
        public List<IHexCell> allNeighbours { get; private set; }
        public IEnumerable<IHexCell> passableNeighbours { get { return this.allNeighbours.Where(o => o != null && o.isFree); } }

        public bool isFree { get; private set; }

        /// <summary>
        /// Call only after every cell of the map exists, since neighbours are looked up through the
        /// map.
        /// </summary>
        public void Initialize(IHexMap map)
        {
            this.allNeighbours = HexUtils.FindCellNeighbours(GetCellPoint(), map);
        }

		public PathCell (CellPoint cellPoint, bool isFree)
		{
            this.isFree = isFree;
            this._cellPoint = cellPoint.MakeClone();
		}

        /// <summary>
        /// Returns a copy, so callers cannot move the cell by editing the point.
        /// </summary>
        public CellPoint GetCellPoint()
        {
            return _cellPoint.MakeClone();
        }

	}
}
