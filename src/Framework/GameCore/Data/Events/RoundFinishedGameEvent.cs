/*
 * Round-end event carrying the round number; cloning creates a new instance, lets the base copy
 * its fields, then copies roundNum.
 */
using ProtoBuf;
using Framework.Photon;

namespace Framework.GameCore.Data.Events
{
    [ProtoContract]
    public class RoundFinishedGameEvent : GameEventBase
    {
        [ProtoMember(1)]
        public int roundNum;

		public RoundFinishedGameEvent() : base()
		{
            // Replaces the eventType set by the GameEventBase constructor, which runs first.
            eventType = (int)BaseGameEventType.RoundFinished;
		}

		public override ProtoEvent MakeClone()
		{
			var clone = new RoundFinishedGameEvent();
			CopyParameters(clone);
			return clone;
		}

		protected override void CopyParameters(ProtoEvent targetEvent)
		{
			base.CopyParameters(targetEvent);
			var target = (RoundFinishedGameEvent)targetEvent;
			target.roundNum = roundNum;
		}
    }
}
