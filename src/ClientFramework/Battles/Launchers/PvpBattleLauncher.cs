/*
 * Drives a player-versus-player battle through three stages. First it joins the automatic
 * matchmaking lobby room. Next it moves into the battle lobby room the server announces. Last it
 * waits for that room to reach the Starting state, then builds a remote simulation and starts the
 * battle. Each stage replaces the wait window held in _waitWindow, and failures show a message
 * window whose close action calls Dispose. Initialize must run before Launch, because Launch reads
 * the mediators and game type it stores.
 */
using System;
using ClientFramework.App;
using ClientFramework.Lobby;
using ClientFramework.UI.Windows;
using Framework.Common;
using Framework.Photon;
using Framework.Photon.Data.Battle;
using Framework.Photon.Events.Common;
using Framework.Photon.Events.Lobby;
using UnityEngine;

namespace ClientFramework.Battles.Launchers
{
    public class PvpBattleLauncher : BattleLauncherBase
    {
        private string _gameType;
        private LobbyMediator _lobbyMediator;
        private BattleMediator _battleMediator;

        private Action<Battle> _onBattleStarting;
        private Action<Battle> _onBattleComplete;
        private Battle _battle;
        
        /// <summary>
        /// Id of the battle lobby room sent by the server; it stays null until OnBattleCreated
        /// runs, and Dispose passes it to LeaveRoom.
        /// </summary>
        private string _battleId;

        private WaitWindow _waitWindow;

        /// <summary>
        /// Keeps the caller's completion callback separately, because the battle's own
        /// onBattleComplete is pointed at OnBattleComplete so that completion also disposes the
        /// launcher.
        /// </summary>
        public void Initialize(string gameType, LobbyMediator lobbyMediator, BattleMediator battleMediator, Action<Battle> onBattleStarting, Action<Battle> onBattleComplete)
        {
            _gameType = gameType;
            _lobbyMediator = lobbyMediator;
            _battleMediator = battleMediator;
            _onBattleStarting = onBattleStarting;
            _onBattleComplete = onBattleComplete;
        }

        public override void Launch(Battle battle)
        {
            // This id is used only to initialize the battle; the remote simulation is later tied
            // to the lobby room id from the server instead.
            var battleId = _battleMediator.GenerateBattleId();

            _battle = battle;
            _battle.onBattleStarting = _onBattleStarting;
            _battle.onBattleComplete = OnBattleComplete;
            _battle.Initialize(battleId, this);

            _battleMediator.AddBattle(_battle, true);

            // Registered before joining so the event that ends matchmaking is not missed; nothing
            // but Dispose removes it.
            _lobbyMediator.eventMessenger.AddListener((int)LobbyEventType.BattleLobbyCreated, OnBattleCreated);
            
            _waitWindow = WaitWindow.Create("Pvp-битва", "1/3 Подключение к лобби");
            _massDisposer.AddObject(_waitWindow);
            
            // The coordinator registered for this game type supplies the local player's
            // description that is sent for matchmaking.
            var playerDescription = _battleMediator.gameCoordinators[_gameType].GetPlayerDescription();
            _lobbyMediator.JoinAutoLobbyRoom(_gameType, playerDescription, success =>
            {
                // The stage-1 window may already be gone if Dispose ran while the join was
                // pending.
                if (_waitWindow != null)
                {
                    _waitWindow.Dispose();
                    _waitWindow = null;
                }

                if (!success)
                {
                    var messageWindow = MessageWindow.Create("Pvp-битва", "Ошибка подключения к лобби", Dispose);
                    _massDisposer.AddObject(messageWindow);

                    return;
                }

                // The stage-2 window's close action cancels matchmaking: it leaves the auto lobby
                // room and disposes the launcher.
                _waitWindow = WaitWindow.Create("Pvp-битва", "2/3 Поиск оппонента", () =>
                {
                    if (_waitWindow != null)
                    {
                        _waitWindow.Dispose();
                        _waitWindow = null;
                    }

                    _lobbyMediator.LeaveRoom("AutoLobby", null);
                    Dispose();
                });
            });
        }

        /// <summary>
        /// Reached when matchmaking has created a battle lobby room; the auto lobby is left before
        /// the new room is joined.
        /// </summary>
        private void OnBattleCreated(IEvent e)
        {
            var evt = e as BattleLobbyCreatedEvent;
            _battleId = evt.lobbyRoomId;

            _lobbyMediator.LeaveRoom("AutoLobby", null);
            _lobbyMediator.JoinRoom(_battleId, OnJoinedLobby);
        }

        /// <summary>
        /// Ends stage 2 by closing its window, whether or not the join succeeded.
        /// </summary>
        private void OnJoinedLobby(bool success)
        {
            if (_waitWindow != null)
            {
                _waitWindow.Dispose();
                _waitWindow = null;
            }

            if (!success)
            {
                // Cleared so that Dispose passes null, not the room that was never joined, to
                // LeaveRoom.
                _battleId = null;
                var messageWindow = MessageWindow.Create("Pvp-битва", "Ошибка подключения к лобби", Dispose);
                _massDisposer.AddObject(messageWindow);

                return;
            }

            _waitWindow = WaitWindow.Create("Pvp-битва", "3/3 Ожидание запуска битвы");
            // Listening starts only after the join succeeds.
            _lobbyMediator.eventMessenger.AddListener((int)LobbyEventType.RoomStateChanged, OnLobbyRoomStateChanged);
        }
        
        private void OnLobbyRoomStateChanged(IEvent e)
        {
            var evt = e as RoomStateChangedEvent;
            // The state event is raised for all rooms, so only changes to this launcher's battle
            // room are handled.
            if (evt.roomId != _battleId)
            {
                return;
            }

            // Default means the room was dissolved before the battle began; the listener is
            // removed so a later state event cannot reach the now null _waitWindow.
            if (evt.roomState == RoomState.Default)
            {
                _waitWindow.Dispose();
                _waitWindow = null;

                _lobbyMediator.eventMessenger.RemoveListener((int)LobbyEventType.RoomStateChanged, OnLobbyRoomStateChanged);

                var messageWindow = MessageWindow.Create("Pvp-битва", "Лобби было распущено", Dispose);
                _massDisposer.AddObject(messageWindow);

                return;
            }

            // Starting is the signal to build the simulation; any other state keeps the launcher
            // waiting.
            if (evt.roomState == RoomState.Starting)
            {
                _waitWindow.Dispose();
                _waitWindow = null;

                _lobbyMediator.eventMessenger.RemoveListener((int)LobbyEventType.RoomStateChanged, OnLobbyRoomStateChanged);

                StartBattle();
            }
        }

        /// <summary>
        /// Creates a RemoteGameSimulation tied to the lobby room id, asks the coordinator of the
        /// game type for a visualization over it, and hands both to the battle.
        /// </summary>
        private void StartBattle()
        {
            var gameCoordinator = _battleMediator.gameCoordinators[_gameType];
            var gameSimulation = new RemoteGameSimulation(_battleMediator, _battleId);
            var gameVisualization = gameCoordinator.CreateGameVisualization(gameSimulation);

            _battle.onBattleStarting = _onBattleStarting;
            _battle.onBattleComplete = OnBattleComplete;
            _battle.StartBattle(gameSimulation, gameVisualization);
        }

        /// <summary>
        /// Notifies the caller first, then tears down the launcher, which also removes the battle
        /// from the mediator.
        /// </summary>
        private void OnBattleComplete(Battle battle)
        {
            if (_onBattleComplete != null)
            {
                _onBattleComplete(battle);
            }

            Dispose();
        }

        /// <summary>
        /// Returns at once if already disposed. The battle's completion callback is cleared before
        /// the battle is disposed, so the battle cannot call back into this method through
        /// OnBattleComplete.
        /// </summary>
        public override void Dispose()
        {
            if (isDisposed)
                return;

            Debug.Log("Dispose");

            if (_battle != null)
            {
                _battle.onBattleComplete = null;
                _battleMediator.RemoveBattle(_battle);
                _battle.Dispose();
                _battle = null;
            }

            _lobbyMediator.eventMessenger.RemoveListener((int) LobbyEventType.BattleLobbyCreated, OnBattleCreated);
            _lobbyMediator.eventMessenger.RemoveListener((int) LobbyEventType.RoomStateChanged, OnLobbyRoomStateChanged);

            _lobbyMediator.LeaveRoom(_battleId, null);
            _lobbyMediator = null;

            _battleMediator = null;

            _onBattleStarting = null;
            _onBattleComplete = null;

            if (_waitWindow != null)
            {
                _waitWindow.Dispose();
                _waitWindow = null;
            }

            base.Dispose();
        }
    }
}
