using Framework.GameCore.Data;
using Games.Common.Data;

namespace Games.Common
{
    /// <summary>
    /// A board element shows only its colour through this contract.
    /// </summary>
    public interface IM3Element
    {
        ElementColor GetColor();
    }
}
