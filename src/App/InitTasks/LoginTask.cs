/*
 * Logs the user into the database mediator using login data taken from the social model, so it
 * must run after the social model has connected. On success, the returned auth data goes to the
 * app user.
 */
namespace App.InitTasks
{
	using App.DB;
	using ClientFramework.UI.Windows;
	using Framework.Common.Tasks;
	using Framework.Photon.Data.Users;
	using UnityEngine;

	public class LoginTask : TaskBase
	{
		public override void Start()
		{
			base.Start();

			UserLoginData loginData = M3WApplication.instance.socialModel.GetUserLoginData();
			M3WDBMediator dbMediator = M3WApplication.instance.dbMediator;
			dbMediator.Login(loginData, OnLoginResult);
		}

		private void OnLoginResult(bool success, UserAuthData authData)
		{
			if (isDisposed)
				return;

			if (!success)
			{
				Debug.Log("Login failed");
				WaitWindow.Create("Error", "Login failed");
				Fail();
				return;
			}

			Debug.Log("OnLoginResult " + authData);
			M3WApplication.instance.appUser.InitAuthData(authData);
			Complete();
		}
	}
}
