/*
 * Answers a login with the user's authentication data and a timestamp, serialized with
 * protobuf-net as fields 1 and 2. Cloning deep-copies the auth data and copies the timestamp by
 * value.
 */
using Framework.Photon.Data.Users;
using ProtoBuf;

namespace Framework.Photon.Responses.DB
{
	[ProtoContract]
	public class LoginOpResponse : ProtoOperationResponse
	{
		[ProtoMember( 1 )]
		public UserAuthData authData;

		[ProtoMember( 2 )]
		public long timeStamp;


		public LoginOpResponse()
		{
		}


		public override ProtoOperationResponse MakeClone()
		{
			// authData is cloned by calling MakeClone on it directly, so a response without auth
			// data cannot be cloned this way.
			return new LoginOpResponse
			{
				opCode=opCode,
				roomId=roomId,
				requestId=requestId,
				returnCode=returnCode,
				debugMessage=debugMessage,
				authData=authData.MakeClone(),
				timeStamp=timeStamp,
			};
		}

		public override string ToString()
		{
			// The debug message and timeStamp are left out of this text, although the clone copies
			// both.
			return string.Format( "[LoginOpResponse opCode={0}, roomId={1}, requestId={2}, returnCode={3}, authData={4}]" , opCode, roomId, requestId, returnCode, authData );
		}
	}
}
