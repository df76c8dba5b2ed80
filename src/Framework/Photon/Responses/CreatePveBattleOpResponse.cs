/*
 * Carries the reply to a PvE battle creation request as a protobuf-net contract: the created
 * battle lobby is the only field of its own. It adds that field to the shared response fields of
 * ProtoOperationResponse and can deep-copy or print itself.
 */
using Framework.Photon.Data.Battle;
using ProtoBuf;

namespace Framework.Photon.Responses
{
	[ProtoContract]
	public class CreatePveBattleOpResponse : ProtoOperationResponse
	{
		[ProtoMember( 1 )]
		public BattleLobbyData battleLobbyData;

		public CreatePveBattleOpResponse()
		{
			// The op code is fixed here, so every new instance, including the clone built below
			// before opCode is overwritten, starts tagged as CreatePveBattle.
			opCode = (byte)LobbyOpCode.CreatePveBattle;
		}

		public override ProtoOperationResponse MakeClone()
		{
			// The lobby is cloned with its own MakeClone, so battleLobbyData must be set before
			// cloning.
			var response = new CreatePveBattleOpResponse
			{
				opCode=opCode,
				roomId=roomId,
				requestId=requestId,
				returnCode=returnCode,
				debugMessage=debugMessage,
				battleLobbyData=battleLobbyData.MakeClone()
			};
			return response;
		}

		public override string ToString()
		{
			return string.Format( "[CreatePveBattleOpResponse opCode={0}, roomId={1}, requestId={2}, returnCode={3}, battleLobbyData={4}]" , opCode, roomId, requestId, returnCode, battleLobbyData );
		}
	}
}
