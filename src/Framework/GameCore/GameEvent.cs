/*
 * Gives the framework's game-finished event code an int name.
 */
namespace Framework.GameCore
{
    public static class GameEvent
    {
        public const int FINISH = (int)BaseGameEventType.GameFinished;
    }
}
