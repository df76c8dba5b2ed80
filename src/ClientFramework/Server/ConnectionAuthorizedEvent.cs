/*
 * Event carrying a user's auth data and name, typed as ConnectionEventType.ConnectionAuthorized.
 */
using Framework.Common;
using Framework.Photon.Data.Users;

namespace ClientFramework.Server
{
	public class ConnectionAuthorizedEvent : IEvent
	{
		public int eventType {
			get {
				return (int)ConnectionEventType.ConnectionAuthorized;
			}
		}

		public UserAuthData authData;
		public string userName;
	}
}
