/*
 * Turn-end event naming a player and carrying that player's turn result; MakeClone copies the base
 * fields, playerId and a deep copy of turnResult into a new instance.
 */
using ProtoBuf;
using Framework.Photon;

namespace Framework.GameCore.Data.Events
{
    [ProtoContract]
    public class PlayerTurnFinishedGameEvent : GameEventBase
	{
        [ProtoMember(1)]
        public int playerId;              // человек кому выдается ход, выполнив ход - должен поменять статус

        [ProtoMember(2)]
        public PlayerTurnResultBase turnResult;

		public PlayerTurnFinishedGameEvent() : base()
		{
            eventType = (int)BaseGameEventType.PlayerTurnFinished;
		}

		public override ProtoEvent MakeClone()
		{
			var clone = new PlayerTurnFinishedGameEvent();
			CopyParameters(clone);
			return clone;
		}

		protected override void CopyParameters(ProtoEvent targetEvent)
		{
			base.CopyParameters(targetEvent);
			var target = (PlayerTurnFinishedGameEvent)targetEvent;
			target.playerId = playerId;
			// turnResult is cloned rather than shared, and must not be null when the event is
			// cloned.
			target.turnResult = turnResult.MakeClone();
		}
    }
}
