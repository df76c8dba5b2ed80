// Stand-in for the Photon client SDK (ExitGames.Client.Photon, old 3.x API): the peer.
// The game's servers are not rebuilt and none runs, so this peer behaves as a client whose server does not answer:
// after Connect, the next Service() reports StatusCode.ExceptionOnConnect and then StatusCode.Disconnect to its listener;
// OpCustom sends nothing and returns false.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class PhotonPeer
	{
		private readonly IPhotonPeerListener _listener;
		private bool _connecting;

		public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
		{
			_listener = listener;
		}

		public bool Connect(string serverAddress, string applicationName)
		{
			_connecting = true;
			return true;
		}

		public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
		{
			return false;
		}

		public void Service()
		{
			if (!_connecting)
			{
				return;
			}

			_connecting = false;
			_listener.OnStatusChanged(StatusCode.ExceptionOnConnect);
			_listener.OnStatusChanged(StatusCode.Disconnect);
		}

		public void Disconnect()
		{
			_connecting = false;
		}
	}
}
