/*
 * Sends messages to Unity's log, prefixing info and warnings with the DebugType as "[type]
 * message"; errors go through unprefixed.
 */
namespace Framework.Common
{
	public static class DebugUtils
	{
		public static void Log(DebugType type, string message)
		{
			UnityEngine.Debug.Log("[" + type + "] " + message);
		}

		public static void LogWarning(DebugType type, string message)
		{
			UnityEngine.Debug.LogWarning("[" + type + "] " + message);
		}

		public static void LogError(string message)
		{
			UnityEngine.Debug.LogError(message);
		}
	}
}
