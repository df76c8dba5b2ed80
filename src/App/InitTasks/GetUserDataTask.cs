/*
 * Fetches the user's data from the database mediator and stores it on the app user before
 * completing; on failure the app user is left untouched.
 */
namespace App.InitTasks
{
	using Framework.Common.Tasks;
	using Framework.Photon.Data.Users;

	public class GetUserDataTask : TaskBase
	{
		public override void Start()
		{
			base.Start();
			M3WApplication.instance.dbMediator.GetUserData(OnGetUserData);
		}

		private void OnGetUserData(bool success, AppUserData userData)
		{
			if (isDisposed)
				return;

			if (!success)
			{
				Fail();
				return;
			}

			M3WApplication.instance.appUser.InitUserData(userData);
			Complete();
		}
	}
}
