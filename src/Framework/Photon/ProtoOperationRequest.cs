/*
 * Base serializable operation request carrying the op code, room id and request id.
 */
using ProtoBuf;

namespace Framework.Photon
{
	[ProtoContract]
	public class ProtoOperationRequest
	{
		[ProtoMember(1)]
		public byte opCode;

		[ProtoMember(2)]
		public string roomId;

		[ProtoMember(3)]
		public int requestId;

		/// <summary>
		/// MakeClone creates the object and CopyParameters fills it, so a subclass can extend
		/// either step.
		/// </summary>
		public virtual ProtoOperationRequest MakeClone()
		{
			var clone = new ProtoOperationRequest();
			CopyParameters(clone);
			return clone;
		}

		protected virtual void CopyParameters(ProtoOperationRequest target)
		{
			target.opCode = opCode;
			target.roomId = roomId;
			target.requestId = requestId;
		}
	}
}
