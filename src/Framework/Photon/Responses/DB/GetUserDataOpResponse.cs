/*
 * Returns one user's application data as a protobuf-net response. MakeClone copies the shared
 * response fields and deep-copies the user data. ToString prints the fields used for logging.
 */
using Framework.Photon.Data;
using Framework.Photon.Data.Users;
using ProtoBuf;

namespace Framework.Photon.Responses.DB
{
	[ProtoContract]
	public class GetUserDataOpResponse : ProtoOperationResponse
	{
		[ProtoMember( 1 )]
		public AppUserData userData;

		/// <summary>
		/// Unlike most sibling responses, no op code is set here, so opCode keeps its default until
		/// the sender assigns it.
		/// </summary>
		public GetUserDataOpResponse()
		{

		}

		public override ProtoOperationResponse MakeClone()
		{
			// The user data is copied through its own MakeClone, so userData must be non-null when
			// this is called.
			var response = new GetUserDataOpResponse
			{
				opCode=opCode,
				roomId=roomId,
				requestId=requestId,
				returnCode=returnCode,
				debugMessage=debugMessage,
				userData=userData.MakeClone()
			};
			return response;
		}

		public override string ToString()
		{
			return string.Format( "[GetUserDataOpResponse opCode={0}, roomId={1}, requestId={2}, returnCode={3}, userData={4}]" , opCode, roomId, requestId, returnCode, userData );
		}
	}
}
