/*
 * A board of TElement values as a grid: the element on a cell, plus column and row counts.
 */
using Framework.GameCore.Data;

namespace Games.Common
{
    public interface IM3Board<TElement> where TElement: IM3Element
    {
        TElement GetElementOnCell(CellPoint cellPoint);
        int columnCount { get; }
        int rowCount { get; }
    }
}
