/*
 * Starts a remote battle whose lobby entry is already known by id. Initialize looks up the
 * BattleLobbyInfo in the lobby mediator's collection. Launch registers the battle with the battle
 * mediator and at once builds a RemoteGameSimulation for that lobby room, with no waiting stages.
 * When the battle completes, the launcher forwards to the caller's callback and disposes itself,
 * leaving the lobby room and unregistering the battle.
 */
using System;
using ClientFramework.Lobby;
using ClientFramework.UI.Windows;
using Framework.Common;
using Framework.GameCore;
using Framework.Photon;
using Framework.Photon.Data.Battle;
using Framework.Photon.Events.Lobby;
using UnityEngine;

namespace ClientFramework.Battles.Launchers
{
    public class RemoteBattleLauncher : BattleLauncherBase
    {
        private LobbyMediator _lobbyMediator;
        private BattleMediator _battleMediator;
        private BattleLobbyInfo _lobbyInfo;

        private Action<Battle> _onBattleStarting;
        private Action<Battle> _onBattleComplete;
        private Battle _battle;

        private WaitWindow _waitWindow;

        /// <summary>
        /// The lobby entry for battleId must already be in the collection, because Launch and
        /// Dispose read its id.
        /// </summary>
        public void Initialize(string battleId, LobbyMediator lobbyMediator, BattleMediator battleMediator, Action<Battle> onBattleStarting, Action<Battle> onBattleComplete)
        {
            _lobbyMediator = lobbyMediator;
            _battleMediator = battleMediator;
            _onBattleStarting = onBattleStarting;
            _onBattleComplete = onBattleComplete;
            _lobbyInfo = _lobbyMediator.lobbyInfoCollection.GetItem(battleId);
        }

        public override void Launch(Battle battle)
        {
            _battle = battle;
            _battle.onBattleStarting = _onBattleStarting;
            _battle.onBattleComplete = OnBattleComplete;
            // The battle takes the lobby room id as its own, so one id ties together the battle,
            // the simulation and the room left in Dispose.
            _battle.Initialize(_lobbyInfo.id, this);

            _battleMediator.AddBattle(_battle, true);
            
            _lobbyMediator.eventMessenger.AddListener((int)LobbyEventType.RoomStateChanged, OnRoomStateChanged);

            StartBattle();
        }

        private void StartBattle()
        {
            // The coordinator is chosen by the game type named in the lobby's battle description.
            var gameCoordinator = _battleMediator.gameCoordinators[_lobbyInfo.battleDescription.gameType];
            var gameSimulation = new RemoteGameSimulation(_battleMediator, _lobbyInfo.id);
            var gameVisualization = gameCoordinator.CreateGameVisualization(gameSimulation);

            _battle.onBattleStarting = _onBattleStarting;
            _battle.onBattleComplete = OnBattleComplete;
            _battle.StartBattle(gameSimulation, gameVisualization);
        }

        /// <summary>
        /// Notifies the caller, then disposes the launcher.
        /// </summary>
        private void OnBattleComplete(Battle battle)
        {
            if (_onBattleComplete != null)
            {
                _onBattleComplete(battle);
            }

            Dispose();
        }

        private void OnRoomStateChanged(IEvent e)
        {
        }

        /// <summary>
        /// Returns at once if already disposed; the battle's completion callback is cleared before
        /// the battle is disposed, so it cannot call back into this method.
        /// </summary>
        public override void Dispose()
        {
            if (isDisposed)
                return;
            
            if (_waitWindow != null)
            {
                _waitWindow.Dispose();
                _waitWindow = null;
            }

            if (_battle != null)
            {
                _battle.onBattleComplete = null;
                _battleMediator.RemoveBattle(_battle);
                _battle.Dispose();
                _battle = null;
            }
            
            _lobbyMediator.eventMessenger.RemoveListener((int)LobbyEventType.RoomStateChanged, OnRoomStateChanged);

            _lobbyMediator.LeaveRoom(_lobbyInfo.id, null);
            _lobbyMediator = null;

            _battleMediator = null;
            _lobbyInfo = null;
            
            base.Dispose();
        }
    }
}
