/*
 * Sets up M3F battles for the local user. It describes the player and creates and initializes the
 * M3F simulation from the static game data registered under the M3F game type. It also attaches a
 * visualization to a new GameObject. CreatePveBattleDescription pairs the local player with a
 * fixed AI entry on a 7 by 7 board.
 */
using ClientFramework.App;
using ClientFramework.Battles;
using Framework.Common;
using Framework.GameCore;
using Framework.Photon.Data.Battle;
using GameVis.M3F;
using App.Users;
using Framework.Common.Collections;
using ClientFramework.Server;
using Games.M3W;
using Games.M3W.Data.Static;
using Games.M3W.Sim;
using Games.M3W.Data;
using Framework.Photon;
using M3WShared.App.Data;

using ClientFramework.UI;
using UnityEngine.UI;
using Games.Common.Data;
using Games.M3F.Data.Static;

namespace App.GameCoordinators
{
	public class M3FGameCoordinator : GameCoordinatorBase
	{
		public M3FGameCoordinator()
		{
		}
		
		public override PlayerDescriptionBase GetPlayerDescription()
		{
			// The name comes from the user's social screen name and the id from userId; the result
			// is the plain base description and carries no hero.
			AppUser appUser = ClientApplication.instance.appUser;
			PlayerDescriptionBase playerDescription = new PlayerDescriptionBase()
			{
				type = PlayerType.Player,
				userId = appUser.userId,
				userName = appUser.socialData.screenName
			};
			return playerDescription;
		}
		
		public override IGameSimulation CreateGameSimulation(string battleId, BattleDescriptionBase battleDescription)
		{
			// The cast throws InvalidCastException if the item stored under the M3F game type is
			// not the M3F StaticGameData.
			Games.M3F.Data.Static.StaticGameData staticGameData = (Games.M3F.Data.Static.StaticGameData) M3WApplication.instance.staticGameDataCollection.GetItem(Games.M3F.MagicNumbers.gameType);
			Games.M3F.Sim.GameSimulation battleSim = new Games.M3F.Sim.GameSimulation(
				battleId,
				staticGameData
			);
			// Initialize runs here, so callers receive a simulation already set up from
			// battleDescription.
			battleSim.Initialize(battleDescription);
			return battleSim;
		}
		
		public override GameVisualizationBase CreateGameVisualization(IGameSimulation simulation)
		{
			Games.M3F.Data.Static.StaticGameData staticGameData = (Games.M3F.Data.Static.StaticGameData) M3WApplication.instance.staticGameDataCollection.GetItem(Games.M3F.MagicNumbers.gameType);
			// Each call creates a new GameObject named GameVis that owns the visualization
			// component.
			UnityEngine.GameObject battleGO = new UnityEngine.GameObject("GameVis");
			GameVis.M3F.GameVisualization gameVis = battleGO.AddComponent<GameVis.M3F.GameVisualization>();
			gameVis.Initialize(simulation, staticGameData);
			return gameVis;
		}

		public BattleDescriptionBase CreatePveBattleDescription()
		{
			BattleDescriptionBase battleDescription = new BattleDescriptionBase()
			{
				gameType = Games.M3F.MagicNumbers.gameType,
				battleName = "Pve battle",
				rules = new M3BattleRules()
				{
					turnTimeLimit = 30,
					boardColumnCount = 7,
					boardRowCount = 7
				},
				players = new System.Collections.Generic.Dictionary<string, PlayerDescriptionBase>()
			};
			
			// Players are keyed by userId, and the AI uses the fixed id ai, so Add throws if the
			// local user's id is also ai.
			PlayerDescriptionBase localPlayerDescription = GetPlayerDescription();
			battleDescription.players.Add(localPlayerDescription.userId, localPlayerDescription);
			
			PlayerDescriptionBase aiPlayerDescription = new PlayerDescriptionBase()
			{
				userId = "ai",
				userName = "AI Player",
				type = PlayerType.AI
			};
			battleDescription.players.Add(aiPlayerDescription.userId, aiPlayerDescription);
			
			return battleDescription;
		}
	}
}
