/*
 * Game-over event carrying the game result; cloning copies the base event fields first, then
 * deep-copies gameResult through its own MakeClone.
 */
using ProtoBuf;
using Framework.Photon;

namespace Framework.GameCore.Data.Events
{
    [ProtoContract]
    public class GameFinishedGameEvent : GameEventBase
    {
        [ProtoMember(1)]
        public GameResultBase gameResult;

		public GameFinishedGameEvent() : base()
		{
            eventType = (int)BaseGameEventType.GameFinished;
		}

		public override ProtoEvent MakeClone()
		{
			var clone = new GameFinishedGameEvent();
			CopyParameters(clone);
			return clone;
		}

		protected override void CopyParameters(ProtoEvent targetEvent)
		{
			base.CopyParameters(targetEvent);
			var target = (GameFinishedGameEvent)targetEvent;
			// gameResult must be set before cloning; the clone gets its own result object rather
			// than a shared one.
			target.gameResult = gameResult.MakeClone();
		}
    }
}
