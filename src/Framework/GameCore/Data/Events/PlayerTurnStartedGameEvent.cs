/*
 * Turn-start event for a player with a timestamp; MakeClone builds a fresh instance and
 * CopyParameters copies the base fields, then playerId and timeStamp by value.
 */
using ProtoBuf;
using Framework.Photon;

namespace Framework.GameCore.Data.Events
{
    [ProtoContract]
    public class PlayerTurnStartedGameEvent : GameEventBase
    {
        [ProtoMember(1)]
        public int playerId;              // человек кому выдается ход, выполнив ход - должен поменять статус

        [ProtoMember(2)]
        public long timeStamp;

		public PlayerTurnStartedGameEvent() : base()
		{
            eventType = (int)BaseGameEventType.PlayerTurnStarted;
		}

		public override ProtoEvent MakeClone()
		{
			var clone = new PlayerTurnStartedGameEvent();
			CopyParameters(clone);
			return clone;
		}

		protected override void CopyParameters(ProtoEvent targetEvent)
		{
			// The base copy runs first so the subclass values are written on top of the common
			// event fields.
			base.CopyParameters(targetEvent);
			var target = (PlayerTurnStartedGameEvent)targetEvent;
			target.playerId = playerId;
            target.timeStamp = timeStamp;
		}
    }
}
