/*
 * Round-start event carrying the round number and a timestamp; MakeClone copies the base fields,
 * roundNum and timeStamp into a new instance.
 */
using ProtoBuf;
using Framework.Photon;

namespace Framework.GameCore.Data.Events
{
    [ProtoContract]
    public class RoundStartedGameEvent : GameEventBase
    {
        [ProtoMember(1)]
        public int roundNum;

		[ProtoMember(2)]
        public long timeStamp;

		public RoundStartedGameEvent() : base()
		{
            // The base constructor has already set eventType to the generic game-event code; this
            // replaces it with the round-start code.
            eventType = (int)BaseGameEventType.RoundStarted;
		}

		public override ProtoEvent MakeClone()
		{
			var clone = new RoundStartedGameEvent();
			CopyParameters(clone);
			return clone;
		}

		protected override void CopyParameters(ProtoEvent targetEvent)
		{
			base.CopyParameters(targetEvent);
			var target = (RoundStartedGameEvent)targetEvent;
			target.roundNum = roundNum;
			target.timeStamp = timeStamp;
		}
    }
}
