/*
 * Lifecycle stages of a simulation object, from NotInit at zero through Active to Disposed.
 */
namespace Framework.GameCore
{
    public enum SimObjectState
    {
        NotInit = 0,
        Initialized,
        Active,
        Disposing,
        Disposed
    }
}
