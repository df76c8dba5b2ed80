/*
 * Creates an element for a cell, with a flag for initial creation, and frees elements.
 */
using Games.Common.Sim;

namespace Games.Common.Sim
{
    public interface IElementFactory
    {
        Element CreateElement(Cell cell, bool initial);

        void FreeElement(Element element);
    }
}
