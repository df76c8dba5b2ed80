/*
 * Shared bases for game events, results and game data; GameEventBase lists every concrete event as
 * a protobuf subtype so each can be serialized and read back through the base type.
 */
using ProtoBuf;
using Framework.Photon;

namespace Framework.GameCore.Data
{
    [ProtoContract]
    [ProtoInclude(1001, typeof(Events.GameStartedGameEvent))]
    [ProtoInclude(1002, typeof(Events.GameFinishedGameEvent))]
    [ProtoInclude(1003, typeof(Events.RoundStartedGameEvent))]
    [ProtoInclude(1004, typeof(Events.RoundFinishedGameEvent))]
    [ProtoInclude(1005, typeof(Events.PlayerTurnStartedGameEvent))]
    [ProtoInclude(1006, typeof(Events.PlayerTurnFinishedGameEvent))]
    public class GameEventBase : ProtoEvent
    {
        public GameEventBase()
        {
            eventType = (int)CommonEventCode.GameEvent;
        }
    } 

    [ProtoContract]
    public abstract class GameResultBase 
    {
        public abstract GameResultBase MakeClone();
    }

    [ProtoContract]
    public abstract class GameDataBase
    {
        public abstract GameDataBase MakeClone();

        protected abstract void CopyParameters(GameDataBase target);
    }

}
