/*
 * Base for player game commands sent as requests: every command carries a playerId, uses the
 * GameCommand opcode, and each subclass reports its own type byte.
 */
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
            opCode = (byte)CommonOpCode.GameCommand;
        }

        public abstract byte type
        {
            get;
        }
    }
}
