/*
 * Reads the app settings into public fields once, in the constructor, from
 * ClientApplication.instance.settingsNode, which must already be loaded by then. A key that is
 * missing, or null in the JSON, leaves its default: false for serverOn and null for each string.
 */
namespace App
{
	using ClientFramework.App;
	using Framework.Common;

	/// <summary>
	/// Настройки приложения из Resources/Json/AppSettings
	/// </summary>
	public class AppSettings
	{
		public bool serverOn;
		public string serverUrl;
		public string dbServerAppId;
		public string lobbyServerAppId;
		public string battleServerAppId;
		public string socialPlatform;
		public string buildId;

		public AppSettings()
		{
			JsonNode node = ClientApplication.instance.settingsNode;
			// GetBool accepts only a real JSON boolean, so a string such as "true" still gives
			// false.
			serverOn = node.GetBool("serverOn", false);
			serverUrl = node.GetString("serverUrl", null);
			dbServerAppId = node.GetString("dbServerAppId", null);
			lobbyServerAppId = node.GetString("lobbyServerAppId", null);
			battleServerAppId = node.GetString("battleServerAppId", null);
			socialPlatform = node.GetString("socialPlatform", null);
			buildId = node.GetString("buildId", null);
		}
	}
}
