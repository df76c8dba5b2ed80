/*
 * Contracts for a hex grid: six directions numbered 0 to 5 clockwise from NE, cells that give
 * their coordinate, whether they are free and their neighbours, and a map that finds cells by
 * coordinate within its X and Z counts.
 */
using Framework.GameCore.Data;
using System.Collections.Generic;

namespace Framework.GameCore.HexLib
{
    public enum HexDirection : byte
    {
        NE = 0,
        E = 1,
        SE = 2,
        SW = 3,
        W = 4,
        NW = 5
    }

    public interface IHexCell
    {
        Data.CellPoint GetCellPoint();

        bool isFree { get; }

        List<IHexCell> allNeighbours { get; }

        /// <summary>
        /// Unlike allNeighbours, this is only an enumerable, so callers can iterate it but cannot
        /// index or change it.
        /// </summary>
        IEnumerable<IHexCell> passableNeighbours { get; }
    }

    public interface IHexMap
    {
        IHexCell GetCell(CellPoint cellPoint);

        int cellXCount { get; }

        int cellZCount { get; }
    }
}
