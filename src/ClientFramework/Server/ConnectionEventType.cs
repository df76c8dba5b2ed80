/*
 * Connection event codes numbered 20201 to 20204, in their own numeric range.
 */
namespace ClientFramework.Server
{
	public enum ConnectionEventType
	{
		ConnectionEstablished 				= 20201,
		ConnectionError 					= 20202,
		ConnectionAuthorized 				= 20203,
		ConnectionAuthenticated				= 20204
	}
}
