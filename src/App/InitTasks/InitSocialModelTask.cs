/*
 * Connects the social model, then requests the user's social profile and stores a clone of it on
 * the app user. A failure at either step calls Fail directly.
 */
namespace App.InitTasks
{
	using ClientFramework.Social;
	using Framework.Common.Tasks;
	using Framework.Photon.Data.Users;

	public class InitSocialModelTask : TaskBase
	{
		public override void Start()
		{
			base.Start();

			M3WApplication.instance.socialModel.Connect(OnConnect, Fail);
		}

		private void OnConnect()
		{
			M3WApplication.instance.socialModel.RequestAppUserData(OnGetUserSocialData, Fail);
		}

		private void OnGetUserSocialData(UserSocialData userSocialData)
		{
			M3WApplication.instance.appUser.InitSocialData(userSocialData.MakeClone());

			Complete();
		}
	}
}
