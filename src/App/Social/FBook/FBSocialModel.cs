/*
 * Social model built on the Facebook Unity SDK. Connect initializes the SDK if needed and logs in
 * unless a session already exists. RequestAppUserData queries the Graph API for the user's name
 * and picture. Login data comes straight from the SDK's current user id and access token, so it is
 * only meaningful after Connect has succeeded.
 */
namespace App.Social.FBook
{
	using System;
	using ClientFramework.Social;
	using Framework.Common;
	using Framework.Photon.Data.Users;
	using Facebook;
	using UnityEngine;

	public class FBSocialModel : SocialModelBase
	{
		public override void Connect(Action onConnectionComplete = null, Action onFail = null)
		{
			// There are three paths: already initialized and logged in completes synchronously;
			// initialized but logged out opens a login; not initialized runs Init first and then
			// follows the same choice.
			if (FB.IsInitialized)
			{
				if (FB.IsLoggedIn)
				{
					if (onConnectionComplete != null)
						onConnectionComplete();
				}
				else
				{
					// Success is judged by FB.IsLoggedIn after the callback rather than by the
					// result object; an empty string is passed as the permission scope.
					FB.Login(String.Empty, delegate(FBResult res)
					{
						if (FB.IsLoggedIn)
						{
							if (onConnectionComplete != null)
								onConnectionComplete();
						}
						else if (onFail != null)
						{
							onFail();
						}
					});
				}
				return;
			}
			
			FB.Init(delegate()
			{
				// The Init callback checks initialization again and reports failure through onFail
				// if the SDK still is not initialized.
				if (!FB.IsInitialized)
				{
					if (onFail != null)
						onFail();
					return;
				}
				
				if (FB.IsLoggedIn)
				{
					if (onConnectionComplete != null)
						onConnectionComplete();
				}
				else
				{
					FB.Login(String.Empty, delegate(FBResult res)
					{
						if (FB.IsLoggedIn)
						{
							if (onConnectionComplete != null)
								onConnectionComplete();
						}
						else if (onFail != null)
						{
							onFail();
						}
					});
				}
			});
		}

		public override void RequestAppUserData(Action<UserSocialData> onComplete, Action onFail = null)
		{
			FB.API("/me?fields=id,first_name,last_name,picture", HttpMethod.GET, delegate(FBResult fbResult)
				{
					// A non-empty error string is logged as a warning and reported through onFail,
					// and the response body is not parsed.
					if (!String.IsNullOrEmpty(fbResult.Error))
					{
						Debug.LogWarning("FB request fail: " + fbResult.Error);
						if (onFail != null)
							onFail();
						
						return;
					}
					
					Debug.Log("FB response: " + fbResult.Text);
					
					object userDataAsObj = fastJSON.JSON.Instance.Parse(fbResult.Text);
					JsonNode jNode = new JsonNode(userDataAsObj);

					// The user id comes from the SDK's current user rather than from the parsed
					// response, and missing fields become empty strings.
					UserSocialData userData = new UserSocialData()
					{
						userId = FB.UserId,
						firstName = jNode.GetString("first_name", String.Empty),
						lastName = jNode.GetString("last_name", String.Empty),
						photoUrl = jNode.GetString("picture/data/url", String.Empty)
					};

					Debug.Log("FB user data: " + userData);

					if (onComplete != null)
						onComplete(userData);
				});
		}

		/// <summary>
		/// Reads the SDK's current user id and access token at call time, so it reflects whatever
		/// session the SDK holds then.
		/// </summary>
		public override UserLoginData GetUserLoginData()
		{
			FBUserLoginData loginData = new FBUserLoginData()
			{
				userId = FB.UserId,
				accessToken = FB.AccessToken
			};

			return loginData;
		}
	}
}
