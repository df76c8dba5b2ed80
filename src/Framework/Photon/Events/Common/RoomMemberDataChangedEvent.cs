/*
 * Protobuf event carrying a room member's changed data under the MemberDataChanged code set in the
 * constructor.
 */
using Framework.Photon.Data;
using ProtoBuf;

namespace Framework.Photon.Events.Common
{
	[ProtoContract]
	public class RoomMemberDataChangedEvent : ProtoEvent
	{
		[ProtoMember(1)]
		public RoomMemberData memberData;

		public RoomMemberDataChangedEvent()
		{
			eventType = (int)CommonEventCode.MemberDataChanged;
		}

		public override ProtoEvent MakeClone()
		{
			var clone = new RoomMemberDataChangedEvent();
			CopyParameters(clone);
			return clone;
		}

		protected override void CopyParameters(ProtoEvent targetEvent)
		{
			base.CopyParameters(targetEvent);
			var target = (RoomMemberDataChangedEvent)targetEvent;
			// Deep copy: the clone gets its own RoomMemberData, not a shared reference.
			target.memberData = memberData.MakeClone();
		}
	}
}
