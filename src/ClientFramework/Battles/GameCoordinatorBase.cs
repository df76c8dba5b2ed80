/*
 * Per-game factory. Launchers look a coordinator up by game type in
 * BattleMediator.gameCoordinators and use it to build the visualization, and for local battles the
 * simulation too.
 */
using Framework.GameCore;
using Framework.Photon.Data.Battle;

namespace ClientFramework.Battles
{
	public abstract class GameCoordinatorBase
	{
		public string gameType;
		
		protected GameCoordinatorBase ()
		{
		}

		public abstract PlayerDescriptionBase GetPlayerDescription ();
		public abstract IGameSimulation CreateGameSimulation (string battleId, BattleDescriptionBase battleDescription);
		public abstract GameVisualizationBase CreateGameVisualization (IGameSimulation simulation);
	}
}
