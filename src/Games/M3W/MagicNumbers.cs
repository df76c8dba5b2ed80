/*
 * Holds the game type key that StaticGameData.id returns.
 */
namespace Games.M3W
{
    public class MagicNumbers
    {
        public static readonly string gameType = "m3w";
    }
}
