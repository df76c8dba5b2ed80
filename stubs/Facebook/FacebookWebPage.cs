// Stand-in for the web page that hosted the player for socialPlatform "fbjs" (its FB JavaScript SDK glue):
// it answers Application.ExternalCall("FBLogin") and ("FBGetUserData", query) as the page did, by SendMessage
// to the "SocialModel" object, with the same local user as the FB SDK stand-in.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
	public static class FacebookWebPage
	{
		public static void Install()
		{
			Application.externalCallHandler = OnExternalCall;
		}

		private static void OnExternalCall(string functionName, object[] args)
		{
			if (functionName == "FBLogin")
			{
				GameObject.Find("SocialModel").SendMessage("OnFBLoginComplete", JsonSerializer.Serialize(new Dictionary<string, object>
				{
					{ "uid", LocalFacebookUser.userId },
					{ "accessToken", LocalFacebookUser.accessToken }
				}));
			}
			else if (functionName == "FBGetUserData")
			{
				GameObject.Find("SocialModel").SendMessage("OnFBGetUserDataComplete", LocalFacebookUser.MeJson());
			}
		}
	}
}
