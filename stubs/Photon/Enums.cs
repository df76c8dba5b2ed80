// Stand-in for the Photon client SDK (ExitGames.Client.Photon, old 3.x API): its enums, with the SDK's values.
namespace ExitGames.Client.Photon
{
	public enum ConnectionProtocol : byte
	{
		Tcp = 1
	}

	public enum DebugLevel : byte
	{
		INFO = 3
	}

	public enum StatusCode
	{
		SecurityExceptionOnConnect = 1022,
		ExceptionOnConnect = 1023,
		Connect = 1024,
		Disconnect = 1025,
		Exception = 1026,
		TimeoutDisconnect = 1040,
		DisconnectByServer = 1041,
		DisconnectByServerUserLimit = 1042,
		DisconnectByServerLogic = 1043
	}
}
