/*
 * Protobuf event carrying a new room member's data under the MemberAdded code set at construction;
 * MakeClone builds a fresh event, copies the base fields, then clones the member data.
 */
using Framework.Photon.Data;
using ProtoBuf;

namespace Framework.Photon.Events.Common
{
	[ProtoContract]
	public class RoomMemberAddedEvent : ProtoEvent
	{
		[ProtoMember(1)]
		public RoomMemberData memberData;

		public RoomMemberAddedEvent()
		{
			eventType = (int)CommonEventCode.MemberAdded;
		}

		public override ProtoEvent MakeClone()
		{
			var clone = new RoomMemberAddedEvent();
			CopyParameters(clone);
			return clone;
		}

		protected override void CopyParameters(ProtoEvent targetEvent)
		{
			base.CopyParameters(targetEvent);
			var target = (RoomMemberAddedEvent)targetEvent;
			target.memberData = memberData.MakeClone();
		}
	}
}
