/*
 * Who controls a side: nobody, which is the zero default, a player, or AI.
 */
namespace Framework.GameCore
{
    public enum PlayerType : byte
    {
        Nobody = 0,
        Player,
        AI,
    }
}
