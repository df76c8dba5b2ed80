/*
 * Contract for a battle simulation that is started, advanced by Update calls and fed commands; it
 * exposes its data, result and events and is disposable, and GameState names its lifecycle stages.
 */
using Framework.Common;
using Framework.GameCore.Data;
using System;

namespace Framework.GameCore
{
    public interface IGameSimulation : IDisposable, IHaveEvents
    {
        string battleId { get; }

        long timeOffset { get; }

        GameDataBase GetGameData();

        GameResultBase gameResult { get; }

        void Start();

        void Update();

        void AddGameCommand(GameCommandBase commandData);
    }

    public enum GameState : byte
    {
        NotInit = 0,
        /// <summary>
        /// CreateBattle is an alias for NotInit, since both are 0, so the two names compare equal.
        /// </summary>
        CreateBattle = NotInit,
        WaitStart,
        WaitCommands,
        ProcessCommand,
        RoundEnd,
        Finished,
        Disposed
    }
}
