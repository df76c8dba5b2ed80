/*
 * Protobuf event naming, by user id, the member who left a room, with the MemberRemoved code set
 * on construction.
 */
using ProtoBuf;

namespace Framework.Photon.Events.Common
{
	[ProtoContract]
	public class RoomMemberRemovedEvent : ProtoEvent
	{
		[ProtoMember(1)]
		public string userId;

		public RoomMemberRemovedEvent()
		{
			eventType = (int)CommonEventCode.MemberRemoved;
		}

		public override ProtoEvent MakeClone()
		{
			var clone = new RoomMemberRemovedEvent();
			CopyParameters(clone);
			return clone;
		}

		protected override void CopyParameters(ProtoEvent targetEvent)
		{
			// Base fields are copied first, then this event's own field.
			base.CopyParameters(targetEvent);
			var target = (RoomMemberRemovedEvent)targetEvent;
			target.userId = userId;
		}
	}
}
