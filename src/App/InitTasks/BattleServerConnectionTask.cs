/*
 * Initialization step that connects to the battle server and finishes when the connection is
 * authenticated or fails. When the server is switched off in settings, it completes at once
 * without connecting. Otherwise it subscribes to the server's error and authenticated events
 * before calling Connect, and Dispose unsubscribes only if that subscription took place.
 */
namespace App.InitTasks
{
	using ClientFramework.Battles;
	using ClientFramework.Server;
	using ClientFramework.UI.Windows;
	using Framework.Common;
	using Framework.Common.Tasks;

	public class BattleServerConnectionTask : TaskBase
	{
		private const int ConnectionErrorEventId = (int)ConnectionEventType.ConnectionError;
		private const int ConnectionAuthenticatedEventId = (int)ConnectionEventType.ConnectionAuthenticated;

		/// <summary>
		/// Set only after the listeners are added, so that Dispose removes listeners only when they
		/// exist.
		/// </summary>
		private bool _started;

		public override void Start()
		{
			base.Start();

			if (!M3WApplication.instance.settings.serverOn)
			{
				Complete();
				return;
			}

			BattleServerProxy server = M3WApplication.instance.battleMediator.server;
			// The listeners are added before Connect so that an event raised while connecting
			// cannot be missed.
			server.eventMessenger.AddListener(ConnectionErrorEventId, OnConnectionError);
			server.eventMessenger.AddListener(ConnectionAuthenticatedEventId, OnConnectionAuthenticated);

			server.Connect(M3WApplication.instance.settings.serverUrl, M3WApplication.instance.settings.battleServerAppId, true);

			_started = true;
		}

		private void OnConnectionError(IEvent @event)
		{
			// A failed connection shows a wait window titled as fatal and logs the failure before
			// the task fails.
			WaitWindow.Create("Fatal error", "Battle server connection failed");
			DebugUtils.Log(DebugType.Temp, "Battle server connection failed");

			Fail();
		}

		private void OnConnectionAuthenticated(IEvent @event)
		{
			DebugUtils.Log(DebugType.Temp, "Battle server connected");
			Complete();
		}

		public override void Dispose()
		{
			if (isDisposed)
				return;

			if (_started)
			{
				BattleServerProxy server = M3WApplication.instance.battleMediator.server;
				server.eventMessenger.RemoveListener(ConnectionErrorEventId, OnConnectionError);
				server.eventMessenger.RemoveListener(ConnectionAuthenticatedEventId, OnConnectionAuthenticated);
			}

			base.Dispose();
		}
	}
}
