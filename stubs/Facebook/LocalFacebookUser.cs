// Stand-in for Facebook's sign-in service: the one local user that the FB SDK stand-in and the web page stand-in sign in.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook
{
	internal static class LocalFacebookUser
	{
		public const string userId = "100000000000001";
		public const string accessToken = "local-access-token";
		public const string firstName = "Local";
		public const string lastName = "User";
		public const string photoUrl = "https://photos.example/local_user.jpg";

		// the Graph API's answer to "/me?fields=id,first_name,last_name,picture", which the SDK and the page both pass on
		public static string MeJson()
		{
			return JsonSerializer.Serialize(new Dictionary<string, object>
			{
				{ "id", userId },
				{ "first_name", firstName },
				{ "last_name", lastName },
				{ "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", photoUrl } } } } }
			});
		}
	}
}
