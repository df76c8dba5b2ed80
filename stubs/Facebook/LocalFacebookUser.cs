// Stand-in for Facebook's sign-in service: the one local user that the FB SDK stand-in and the web page stand-in sign in.
namespace Facebook
{
	internal static class LocalFacebookUser
	{
		public const string userId = "100000000000001";
		public const string accessToken = "local-access-token";
		public const string firstName = "Local";
		public const string lastName = "User";
		public const string photoUrl = "https://photos.example/local_user.jpg";
	}
}
