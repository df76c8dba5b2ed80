/*
 * Connects the lobby mediator with the configured URL and lobby app id. When the server is off, it
 * skips the connection and completes immediately.
 */
namespace App.InitTasks
{
	using ClientFramework.UI.Windows;
	using Framework.Common;
	using Framework.Common.Tasks;

	public class LobbyServerConnectionTask : TaskBase
	{
		public override void Start()
		{
			base.Start();

			if (!M3WApplication.instance.settings.serverOn)
			{
				Complete();
				return;
			}

			var lobbyMediator = M3WApplication.instance.lobbyMediator;
			lobbyMediator.Connect(M3WApplication.instance.settings.serverUrl, M3WApplication.instance.settings.lobbyServerAppId, OnConnectionResult);
		}

		private void OnConnectionResult(bool success)
		{
			if (success)
			{
				DebugUtils.Log(DebugType.Temp, "Lobby server connected");
				Complete();
			}
			else
			{
				// A failed connection shows a wait window titled as fatal and logs the failure
				// before the task fails.
				WaitWindow.Create("Fatal error", "Lobby server connection failed");
				DebugUtils.Log(DebugType.Temp, "Lobby server connection failed");

				Fail();
			}
		}
	}
}
