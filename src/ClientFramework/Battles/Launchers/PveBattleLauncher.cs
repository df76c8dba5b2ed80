/*
 * Starts a PvE battle hosted on the server. Launch registers the battle under a temporary id,
 * shows a wait window and asks the lobby to create the battle. The battle starts once the lobby
 * room reaches RoomState.Starting, either in the creation reply or in a later ROOM_STATE_CHANGED
 * event. The simulation is remote, so the coordinator builds only the visualization, and game
 * events arrive through the mediator.
 */
using ClientFramework.Lobby;
using ClientFramework.UI.Windows;
using Framework.Common;
using Framework.Photon.Data.Battle;
using Framework.Photon.Events.Common;
using Framework.Photon;
using System;

namespace ClientFramework.Battles.Launchers
{
	public class PveBattleLauncher : BattleLauncherBase
	{
		private BattleDescriptionBase _battleDescription;
		private LobbyMediator _lobbyMediator;
		private BattleMediator _battleMediator;
		private BattleLobbyInfo _lobbyInfo;
		
		private Action<Battle> _onBattleStarting;
		private Action<Battle> _onBattleComplete;
		private Battle _battle;
		private WaitWindow _waitWindow;
		
		public void Initialize (BattleDescriptionBase battleDescription, 
		                        LobbyMediator lobbyMediator,
		                        BattleMediator battleMediator,
		                        Action<Battle> onBattleStarting, 
		                        Action<Battle> onBattleComplete)
		{
			_battleDescription = battleDescription;
			_lobbyMediator = lobbyMediator;
			_battleMediator = battleMediator;
			
			_onBattleStarting = onBattleStarting;
			_onBattleComplete = onBattleComplete;
		}
		
		public override void Launch (Battle battle)
		{
			string battleId = _battleMediator.GenerateBattleId ();
			
			_battle = battle;
			_battle.onBattleStarting = _onBattleStarting;
			_battle.onBattleComplete = OnBattleComplete;
			_battle.Initialize (battleId, this);
			
			_battleMediator.AddBattle (_battle, true);
			
			_lobbyMediator.eventMessenger.AddListener (EventType.ROOM_STATE_CHANGED, OnRoomStateChanged);
			
			
			_waitWindow = WaitWindow.Create ("Pve-битва", "Создание битвы");
			_lobbyMediator.CreatePveBattle (_battleDescription.gameType, 
			                                _battleDescription, 
			                                (BattleLobbyInfo lobbyInfo) =>
				{
					// The reply can arrive after the launcher was disposed; in that case it is
					// dropped.
					if (isDisposed)
					{
						return;
					}
					
					if (_waitWindow != null)
					{
						_waitWindow.Dispose ();
						_waitWindow = null;
					}
					
					
					_lobbyInfo = lobbyInfo;
					
					// A null reply means creation failed. Disposing removes the battle without
					// firing the completion callback.
					if (_lobbyInfo == null)
					{
						Dispose ();
						return;
					}
					
					if (_lobbyInfo.roomState == RoomState.Starting)
					{
						StartBattle ();
					}
					else
					{
						_waitWindow = WaitWindow.Create ("Pve-битва", "Ожидание начала битвы");
					}
				});
		}
		
		private void StartBattle ()
		{
			GameCoordinatorBase gameCoordinator = _battleMediator.gameCoordinators [_lobbyInfo.battleDescription.gameType];
			// The remote simulation is bound to the lobby room id. If its battleId differs from
			// the temporary one, Battle.StartBattle makes the mediator re-key the battle so that
			// server events keyed by room id find it.
			RemoteGameSimulation simulation = new RemoteGameSimulation (_battleMediator, _lobbyInfo.id);
			GameVisualizationBase visualization = gameCoordinator.CreateGameVisualization (simulation);
			
			_battle.onBattleStarting = _onBattleStarting;
			_battle.onBattleComplete = OnBattleComplete;
			_battle.StartBattle (simulation, visualization);
		}
		
		private void OnBattleComplete (Battle battle)
		{
			if (_onBattleComplete != null)
			{
				_onBattleComplete (battle);
			}
			
			Dispose ();
		}
		
		private void OnRoomStateChanged (IEvent e)
		{
			RoomStateChangedEvent roomStateChangedEvent = e as RoomStateChangedEvent;
			
			// Acts only after the creation reply has set _lobbyInfo, and only when this room
			// reaches Starting.
			if (_lobbyInfo != null && roomStateChangedEvent.roomId == _lobbyInfo.id && roomStateChangedEvent.roomState == RoomState.Starting)
			{
				if (_waitWindow != null)
				{
					_waitWindow.Dispose ();
					_waitWindow = null;
				}
				
				StartBattle ();
			}
		}
		
		public override void Dispose ()
		{
			if (isDisposed)
			{
				return;
			}
			
			if (_waitWindow != null)
			{
				_waitWindow.Dispose ();
				_waitWindow = null;
			}
			
			if (_battle != null)
			{
				// Unhooked first, so the battle's own disposal does not re-enter this Dispose.
				_battle.onBattleComplete = null;
				_battleMediator.RemoveBattle (_battle);
				_battle.Dispose ();
				_battle = null;
			}

			
			// The listener is removed before the references are cleared. The room is left only if
			// the lobby replied with one.
			_lobbyMediator.eventMessenger.RemoveListener (EventType.ROOM_STATE_CHANGED, OnRoomStateChanged);
			if (_lobbyInfo != null)
			{
				_lobbyMediator.LeaveRoom (_lobbyInfo.id, null);
			}
			
			_lobbyMediator = null;
			_battleMediator = null;
			_lobbyInfo = null;
			
			base.Dispose ();
		}
	}
}
