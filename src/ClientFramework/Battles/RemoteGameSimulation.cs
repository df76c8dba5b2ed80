/*
 * Serves as the game simulation for a battle that runs on the server. It keeps no game state of
 * its own: it forwards commands to the battle mediator's server connection and records the game
 * data and result carried by server events. Start joins the battle on the server, and events
 * raised on its eventMessenger pass through OnGameEvent. Dispose leaves the battle and releases
 * the messenger, and does nothing when called again.
 */
using System;
using Framework.Common;
using Framework.GameCore;
using Framework.GameCore.Data;
using Framework.GameCore.Data.Events;
using UnityEngine;

namespace ClientFramework.Battles
{
    public class RemoteGameSimulation : IDisposable, IHaveEvents, IGameSimulation
    {
        private BattleMediator _battleMediator;

        public RemoteGameSimulation(BattleMediator battleMediator, string battleId)
        {
            _battleMediator = battleMediator;

            this.battleId = battleId;

            // Copied once at construction; later changes to the server proxy's offset are not
            // picked up here.
            timeOffset = _battleMediator.server.serverTimeOffset;

            eventMessenger = new EventMessenger();
            eventMessenger.AddAnyEventListener(OnGameEvent);
        }

        public string battleId { get; private set; }
        public long timeOffset { get; private set; }

        public bool isDisposed { get; private set; }
        public EventMessenger eventMessenger { get; private set; }
        public GameResultBase gameResult { get; private set; }

        private GameDataBase _gameData;

        // удаленная игра не хранит состояние: данные - из последних событий сервера
        public GameDataBase GetGameData()
        {
            return _gameData;
        }

        /// <summary>
        /// A GameStartedGameEvent replaces the game data and a GameFinishedGameEvent sets the
        /// result; other events leave both unchanged, so GetGameData returns null until a start
        /// event arrives.
        /// </summary>
        private void OnGameEvent(IEvent @event)
        {
            var gameStarted = @event as GameStartedGameEvent;
            if (gameStarted != null)
                _gameData = gameStarted.gameData;

            var gameFinished = @event as GameFinishedGameEvent;
            if (gameFinished != null)
                gameResult = gameFinished.gameResult;
        }

        public void Connect()
        {
            _battleMediator.server.JoinBattle(battleId, OnJoinComplete);
        }

        /// <summary>
        /// Starting only connects; no local game loop runs, as Update is empty.
        /// </summary>
        public void Start()
        {
            Connect();
        }

        public void Update()
        {
        }

        private void OnJoinComplete(bool success, string battleId)
        {
            DebugUtils.Log(DebugType.Temp, "OnJoinComplete " + success + " " + battleId);
        }

        public void AddGameCommand(GameCommandBase command)
        {
            // Commands must target this battle's room; a command for any other room throws instead
            // of being sent.
            if (command.roomId != battleId)
            {
                throw new Exception(command.roomId + " " + command.ToString());
            }

            _battleMediator.server.SendGameCommand(command, OnGameCommandComplete);
        }

        private void OnGameCommandComplete(bool success)
        {
            DebugUtils.Log(DebugType.Temp, "OnGameCommandComplete " + success);
        }

        public void Dispose()
        {
            if (isDisposed)
                return;

            // Set first so that a re-entrant call returns early; the mediator and messenger are
            // each null-checked and cleared so each is released once.
            isDisposed = true;

            if (_battleMediator != null)
            {
                _battleMediator.server.LeaveBattle(battleId, null);
                _battleMediator = null;
            }

            if (eventMessenger != null)
            {
                eventMessenger.Dispose();
                eventMessenger = null;
            }
        }
    }
}
