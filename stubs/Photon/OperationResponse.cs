// Stand-in for the Photon client SDK (ExitGames.Client.Photon, old 3.x API): the server's answer to an operation.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class OperationResponse
	{
		public byte OperationCode;

		public Dictionary<byte, object> Parameters;

		public string ToStringFull()
		{
			return string.Format("OperationResponse {0}: {1} parameters", OperationCode, Parameters != null ? Parameters.Count : 0);
		}
	}
}
