/*
 * Initialization step that connects the database mediator with the configured URL and app id, then
 * completes or fails on the callback's result. Unlike the lobby and battle server tasks, it runs
 * even when the server setting is off.
 */
namespace App.InitTasks
{
	using App.DB;
	using ClientFramework.UI.Windows;
	using Framework.Common;
	using Framework.Common.Tasks;

	public class DBConnectionTask : TaskBase
	{
		public override void Start()
		{
			base.Start();

			M3WDBMediator dbMediator = M3WApplication.instance.dbMediator;
			dbMediator.Connect(M3WApplication.instance.settings.serverUrl, M3WApplication.instance.settings.dbServerAppId, OnConnectionResult);
		}

		private void OnConnectionResult(bool success)
		{
			if (success)
			{
				DebugUtils.Log(DebugType.Temp, "DB server connected");
				Complete();
			}
			else
			{
				WaitWindow.Create("Fatal error", "DB server connection failed");
				DebugUtils.Log(DebugType.Temp, "DB server connection failed");

				Fail();
			}
		}
	}
}
