/*
 * Asks the lobby for the user's current battles. It completes at once when the server is off and
 * fails if the request reports failure.
 */
namespace App.InitTasks
{
	using Framework.Common.Tasks;

	public class GetCurrentBattlesTask : TaskBase
	{
		public override void Start()
		{
			base.Start();

			if (!M3WApplication.instance.settings.serverOn)
			{
				Complete();
				return;
			}

			M3WApplication.instance.lobbyMediator.GetCurrentBattles(OnGetCurrentBattles);
		}

		private void OnGetCurrentBattles(bool success)
		{
			if (isDisposed)
				return;

			if (!success)
			{
				Fail();
				return;
			}

			Complete();
		}
	}
}
