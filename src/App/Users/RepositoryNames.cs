/*
 * Holds the constant repository name string used for heroes.
 */
namespace App.Users
{
	public static class RepositoryNames
	{
		public const string Heroes = "Heroes";
	}
}
