/*
 * Lobby event codes; two members take their values from the Framework.Photon event code enums.
 */
namespace ClientFramework.Lobby
{
	public enum LobbyEventType
	{
		BattlesInfoChanged 							= 20301,
		BattleLobbyCreated							= (int)Framework.Photon.LobbyEventCode.BattleCreated,
		RoomStateChanged							= (int)Framework.Photon.CommonEventCode.RoomStateChanged,
	}
}
