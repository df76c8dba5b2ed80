/*
 * Protobuf lobby request with the CreatePveBattle opcode, carrying a game type and a battle
 * description.
 */
using Framework.Photon.Data.Battle;
using ProtoBuf;

namespace Framework.Photon.Requests
{
	[ProtoContract]
	public class CreatePveBattleOpRequest : ProtoOperationRequest
	{
		[ProtoMember(1)]
		public string gameType;

		[ProtoMember(2)]
		public BattleDescriptionBase battleDescription;

		public CreatePveBattleOpRequest()
		{
			opCode = (byte)LobbyOpCode.CreatePveBattle;
		}
	}
}
