using ProtoBuf;
using Framework.Photon;

namespace Framework.GameCore.Data
{
    [ProtoContract]
    public abstract class GameCommandBase : ProtoOperationRequest
    {
        [ProtoMember(1)]
        public int playerId;

        protected GameCommandBase() : base()
        {
            opCode = 250;
        }

        public abstract byte type
        {
            get;
        }
    }
}
