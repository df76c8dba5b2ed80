/*
 * Base serializable event with a type code and room id; MakeClone creates the instance and
 * CopyParameters fills it in.
 */
using Framework.Common;
using ProtoBuf;

namespace Framework.Photon
{
	[ProtoContract]
	public class ProtoEvent : IEvent
	{
		[ProtoMember(1)]
		public int eventType { get; set; }

		[ProtoMember(2)]
		public string roomId;

		public virtual ProtoEvent MakeClone()
		{
			var clone = new ProtoEvent();
			CopyParameters(clone);
			return clone;
		}

		/// <summary>
		/// A subclass can override this, plus MakeClone, to copy its own fields as well.
		/// </summary>
		protected virtual void CopyParameters(ProtoEvent target)
		{
			target.eventType = eventType;
			target.roomId = roomId;
		}
	}
}
