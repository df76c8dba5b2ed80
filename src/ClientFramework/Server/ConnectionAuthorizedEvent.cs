using Framework.Common;
using Framework.Photon.Data.Users;

namespace ClientFramework.Server
{
	public class ConnectionAuthorizedEvent : IEvent
	{
		public int eventType {
			get {
				return 20203;
			}
		}

		public UserAuthData authData;
		public string userName;
	}
}
