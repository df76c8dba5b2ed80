/*
 * Holds the game type string that StaticGameData reports as its id.
 */
namespace Games.M3F
{
	public class MagicNumbers
	{
		public static readonly string gameType = "m3f";
	}
}
