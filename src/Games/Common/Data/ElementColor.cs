/*
 * Tile colours; None is 0 and the five colours run from 1 to 5.
 */
namespace Games.Common.Data
{
    public enum ElementColor : byte
    {
        None = 0,
        Red = 1,
        Green,
        Blue,
        Yellow,
        Purple
    }
}
