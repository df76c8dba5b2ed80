/*
 * Returns the data of one battle lobby, which may be absent: the field is marked not required and
 * the clone keeps a missing lobby as null. The constructor tags each instance with the
 * GetBattleLobbyData op code.
 */
using Framework.Photon.Data.Battle;
using ProtoBuf;

namespace Framework.Photon.Responses
{
	[ProtoContract]
	public class GetBattleLobbyDataOpResponse : ProtoOperationResponse
	{
		[ProtoMember( 1 , IsRequired=false)]
		public BattleLobbyData battleLobbyData;

		public GetBattleLobbyDataOpResponse()
		{
			opCode = (byte)LobbyOpCode.GetBattleLobbyData;
		}

		public override ProtoOperationResponse MakeClone()
		{
			var response = new GetBattleLobbyDataOpResponse
			{
				opCode=opCode,
				roomId=roomId,
				requestId=requestId,
				returnCode=returnCode,
				debugMessage=debugMessage,
				battleLobbyData=battleLobbyData!=null?battleLobbyData.MakeClone():null
			};
			return response;
		}

		public override string ToString()
		{
			return string.Format( "[GetBattleLobbyDataOpResponse opCode={0}, roomId={1}, requestId={2}, returnCode={3}, battleLobbyData={4}]" , opCode, roomId, requestId, returnCode, battleLobbyData );
		}
	}
}
