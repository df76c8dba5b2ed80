/*
 * Starts a battle that runs entirely on the client. Launch registers the battle as current and
 * asks the coordinator for the battle's game type to build the simulation and visualization, then
 * starts the battle. When the battle completes, the caller's callback runs and the launcher
 * disposes itself, which removes the battle from the mediator.
 */
using Framework.Photon.Data.Battle;
using System;

namespace ClientFramework.Battles.Launchers
{
	public class LocalBattleLauncher : BattleLauncherBase
	{
		private BattleDescriptionBase _battleDescription;
		private BattleMediator _battleMediator;
		
		private Action<Battle> _onBattleStarting;
		private Action<Battle> _onBattleComplete;
		private Battle _battle;
		
		public void Initialize (BattleDescriptionBase battleDescription, 
		                        BattleMediator battleMediator,
		                        Action<Battle> onBattleStarting, 
		                        Action<Battle> onBattleComplete)
		{
			_battleDescription = battleDescription;
			_battleMediator = battleMediator;
			
			_onBattleStarting = onBattleStarting;
			_onBattleComplete = onBattleComplete;
		}

		public override void Launch (Battle battle)
		{
			// Initialize must have been called first. The same id is passed to
			// CreateGameSimulation.
			string battleId = _battleMediator.GenerateBattleId ();
			
			_battle = battle;
			_battle.onBattleStarting = _onBattleStarting;
			_battle.onBattleComplete = OnBattleComplete;
			_battle.Initialize (battleId, this);
			
			_battleMediator.AddBattle (_battle, true);

			
			// Throws KeyNotFoundException if no coordinator is registered for this game type.
			GameCoordinatorBase gameCoordinator = _battleMediator.gameCoordinators [_battleDescription.gameType];
			
			Framework.GameCore.IGameSimulation simulation = gameCoordinator.CreateGameSimulation (battleId, _battleDescription);
			GameVisualizationBase visualization = gameCoordinator.CreateGameVisualization (simulation);
		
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
		
		public override void Dispose ()
		{
			if (isDisposed)
			{
				return;
			}
			
			if (_battle != null)
			{
				// Unhooked first, so disposing the battle does not call OnBattleComplete and
				// re-enter this Dispose.
				_battle.onBattleComplete = null;
				_battleMediator.RemoveBattle (_battle);
				_battle.Dispose ();
				_battle = null;
			}

			_battleDescription = null;
			_battleMediator = null;
			_onBattleStarting = null;
			_onBattleComplete = null;
			
			base.Dispose ();
		}
	}
}
