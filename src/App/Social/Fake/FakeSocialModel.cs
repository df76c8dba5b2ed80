/*
 * Social model that works without a network. Connect reports success at once and never calls
 * onFail. User data and login data come back synchronously as a fixed offline profile, with the
 * user id "0" in both.
 */
using ClientFramework.Social;
using Framework.Common;
using Framework.Photon.Data.Users;
using System;
using UnityEngine;

namespace App.Social.Fake
{
	public class FakeSocialModel : SocialModelBase
	{
		public FakeSocialModel () : base ()
		{
		}

		public override void Connect (Action onComplete = null, Action onFail = null)
		{
			if (onComplete != null)
			{
				onComplete ();
			}
		}

		public override void RequestAppUserData (Action<UserSocialData> onComplete, Action onFail = null)
		{
			UserSocialData data = new UserSocialData () {
				userId = "0",
				nickName = "Offline user",
				photoUrl = "https://photos.example/offline_user.jpg"
			};
			
			if (onComplete != null)
			{
				onComplete (data);
			}
		}

		public override Framework.Photon.Data.Users.UserLoginData GetUserLoginData()
		{
			return new UserLoginData {
				userId = "0"
			};
		}
	}
}
