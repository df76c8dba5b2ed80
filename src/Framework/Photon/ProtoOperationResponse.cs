/*
 * Base serializable operation response with op code, room id, request id, return code and debug
 * message.
 */
using ProtoBuf;

namespace Framework.Photon
{
	[ProtoContract]
	public class ProtoOperationResponse
	{
		[ProtoMember(1)]
		public byte opCode;

		[ProtoMember(2)]
		public string roomId;

		[ProtoMember(3)]
		public int requestId;

		[ProtoMember(4)]
		public int returnCode;

		[ProtoMember(5)]
		public string debugMessage;

		/// <summary>
		/// Builds a plain base object without a copy hook, so a subclass keeps its own fields only
		/// by overriding this.
		/// </summary>
		public virtual ProtoOperationResponse MakeClone()
		{
			return new ProtoOperationResponse
			{
				opCode=opCode,
				roomId=roomId,
				requestId=requestId,
				returnCode=returnCode,
				debugMessage=debugMessage
			};
		}
	}
}
