namespace ClientFramework.Lobby
{
	public enum LobbyEventType
	{
		BattlesInfoChanged 							= 20301,
	}
}
