/*
 * Social model for the browser build, which talks to page JavaScript. Connect and
 * RequestAppUserData call named page functions, and the page answers asynchronously by calling
 * OnFBLoginComplete and OnFBGetUserDataComplete with JSON strings. The callbacks are held in
 * fields between each call and its answer. The uid and access token from the login answer are
 * reused for the profile and for the login data.
 */
namespace App.Social.FBJS
{
	using System;
	using ClientFramework.Social;
	using Framework.Common;
	using Framework.Photon.Data.Users;
	using UnityEngine;

	public class FBJSSocialModel : SocialModelBase
	{
		private Action _onConnectionComplete;
		private Action _onConnectionFail;

		private string _uid;
		private string _accessToken;

		private Action<UserSocialData> _onRequestAppDataComplete;
		private Action _onRequestAppDataFail;

		public override void Connect(Action onConnectionComplete = null, Action onFail = null)
		{
			_onConnectionComplete = onConnectionComplete;
			_onConnectionFail = onFail;
			Application.ExternalCall("FBLogin");
		}

		public void OnFBLoginComplete(string answer)
		{
			object userDataAsObj = fastJSON.JSON.Instance.Parse(answer);
			JsonNode jNode = new JsonNode(userDataAsObj);

			// Missing fields become empty strings, which the check below treats as a failed login.
			_uid = jNode.GetString("uid", String.Empty);
			_accessToken = jNode.GetString("accessToken", String.Empty);

			// страница без входа (отказ, отмена) отвечает без uid
			if (String.IsNullOrEmpty(_uid))
			{
				_onConnectionComplete = null;
				if (_onConnectionFail != null)
					_onConnectionFail();
				return;
			}

			if (_onConnectionComplete != null)
			{
				_onConnectionComplete();
				_onConnectionComplete = null;
			}
		}

		public override void RequestAppUserData(Action<UserSocialData> onComplete, Action onFail = null)
		{
			// Only one profile request may be pending; a second call before the answer arrives
			// throws, and the field is cleared on both error and success answers.
			if (_onRequestAppDataComplete != null)
				throw new Exception();

			_onRequestAppDataComplete = onComplete;
			_onRequestAppDataFail = onFail;
			Application.ExternalCall("FBGetUserData", "/me?fields=id,first_name,last_name,picture");
		}

		public void OnFBGetUserDataComplete(string answer)
		{
			object userDataAsObj = fastJSON.JSON.Instance.Parse(answer);
			JsonNode jNode = new JsonNode(userDataAsObj);

			// Any error field in the answer counts as failure, and the stored success callback is
			// dropped before onFail is invoked.
			if (jNode.GetString("error", null) != null)
			{
				_onRequestAppDataComplete = null;
				if (_onRequestAppDataFail != null)
					_onRequestAppDataFail();
				return;
			}

			// The user id comes from the earlier login answer, not from this response; missing
			// name or picture fields become empty strings.
			UserSocialData userData = new UserSocialData()
			{
				userId = _uid,
				firstName = jNode.GetString("first_name", String.Empty),
				lastName = jNode.GetString("last_name", String.Empty),
				photoUrl = jNode.GetString("picture/data/url", String.Empty)
			};

			if (_onRequestAppDataComplete != null)
			{
				_onRequestAppDataComplete(userData);
				_onRequestAppDataComplete = null;
			}
		}

		/// <summary>
		/// Returns the uid and token from the last login answer, which are null before any answer
		/// has arrived.
		/// </summary>
		public override UserLoginData GetUserLoginData()
		{
			FBUserLoginData loginData = new FBUserLoginData()
			{
				userId = _uid,
				accessToken = _accessToken
			};

			return loginData;
		}
	}
}
