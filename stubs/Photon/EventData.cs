// Stand-in for the Photon client SDK (ExitGames.Client.Photon, old 3.x API): an event sent by the server.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class EventData
	{
		public byte Code;

		public Dictionary<byte, object> Parameters;

		public string ToStringFull()
		{
			return string.Format("Event {0}: {1} parameters", Code, Parameters != null ? Parameters.Count : 0);
		}
	}
}
