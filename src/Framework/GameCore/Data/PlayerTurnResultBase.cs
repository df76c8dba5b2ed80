using Framework.GameCore.Data;
using ProtoBuf;
using Framework.Common;

namespace Framework.GameCore.Data
{
    [ProtoContract]
    public abstract class PlayerTurnResultBase
    {
        /// <summary>
        /// No shared fields here, so each subclass builds its own copy.
        /// </summary>
        public abstract PlayerTurnResultBase MakeClone();
    }
}
