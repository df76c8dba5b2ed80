/*
 * Protobuf event carrying a room's new state under the RoomStateChanged code; MakeClone creates
 * the same type, and CopyParameters fills the base fields, then roomState.
 */
using ProtoBuf;

namespace Framework.Photon.Events.Common
{
	[ProtoContract]
	public class RoomStateChangedEvent : ProtoEvent
	{
		[ProtoMember(1)]
		public RoomState roomState;

		public RoomStateChangedEvent()
		{
			eventType = (int)CommonEventCode.RoomStateChanged;
		}

		public override ProtoEvent MakeClone()
		{
			var clone = new RoomStateChangedEvent();
			CopyParameters(clone);
			return clone;
		}

		protected override void CopyParameters(ProtoEvent targetEvent)
		{
			base.CopyParameters(targetEvent);
			var target = (RoomStateChangedEvent)targetEvent;
			target.roomState = roomState;
		}
	}
}
