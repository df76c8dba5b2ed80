/*
 * Abstract contract for a social model: connect with success and failure callbacks, fetch the
 * user's social data, and supply login data.
 */
using System;
using Framework.Common;
using Framework.Photon.Data.Users;
using UnityEngine;
using ClientFramework.App;

namespace ClientFramework.Social
{
	public abstract class SocialModelBase : BasePumpBehaviour
	{
		public abstract void Connect (Action onConnectionComplete = null, Action onFail = null);

		public abstract void RequestAppUserData (Action<UserSocialData> onComplete, Action onFail = null);

		public abstract UserLoginData GetUserLoginData ();
	}

}
