// Stand-in for the Facebook Unity SDK (old 6.x API; FB and FBResult in the global namespace as in that SDK):
// a plain sign-in service that initialises and logs in one local user, and answers "/me" with that user's fields as JSON.
using System.Collections.Generic;
using System.Text.Json;
using Facebook;

public static class FB
{
	public static bool IsInitialized { get; private set; }

	public static bool IsLoggedIn { get; private set; }

	public static string UserId { get; private set; }

	public static string AccessToken { get; private set; }

	public static void Init(InitDelegate onInitComplete)
	{
		IsInitialized = true;
		onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		IsLoggedIn = true;
		UserId = LocalFacebookUser.userId;
		AccessToken = LocalFacebookUser.accessToken;
		callback(new FBResult(JsonSerializer.Serialize(new Dictionary<string, object>
		{
			{ "user_id", UserId },
			{ "access_token", AccessToken }
		})));
	}

	/// <summary>
	/// Query and method are ignored; this always answers "/me", unlike the SDK.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback)
	{
		callback(new FBResult(LocalFacebookUser.MeJson()));
	}
}

public class FBResult
{
	public FBResult(string text)
	{
		Text = text;
	}

	public string Text { get; private set; }

	public string Error { get; private set; }
}
