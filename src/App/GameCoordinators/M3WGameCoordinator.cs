/*
 * Sets up M3W battles, where each player carries a hero. GetPlayerDescription turns the user's
 * current hero type into HeroData. The two Create methods build and initialize the M3W simulation
 * and its visualization from the static data stored under the M3W game type.
 * CreatePveBattleDescription adds the local player and an AI player whose hero type is drawn at
 * random from that static data.
 */
using ClientFramework.App;
using ClientFramework.Battles;
using Framework.Common;
using Framework.GameCore;
using Framework.Photon.Data.Battle;
using GameVis.M3W;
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

namespace App.GameCoordinators
{
	public class M3WGameCoordinator : GameCoordinatorBase
	{
		public M3WGameCoordinator()
		{
		}
		
		public override PlayerDescriptionBase GetPlayerDescription()
		{
			// The app user must be an M3WAppUser with a current hero; the cast throws otherwise,
			// and a null currentHero throws on reading type.
			M3WAppUser user = (M3WAppUser) M3WApplication.instance.appUser;
			HeroType heroType = user.currentHero.type;
			
			// Mana starts full, because both mana and maxMana take the hero type's mana value.
			HeroData heroData = new HeroData()
			{
				type = heroType.id,
				mana = heroType.mana,
				maxMana = heroType.mana,
				manaPerRound = heroType.manaPerRound
			};
			if(heroType.skills != null)
			{
				// Skills are copied into a new list, so the battle data does not share the static
				// type's list; when the type has no skills, the field keeps its HeroData default.
				heroData.skills = new System.Collections.Generic.List<string>();
				foreach(string skill in heroType.skills)
				{
					heroData.skills.Add(skill);
				}
			}
			
			// The object is returned through the base type, but it is a PlayerDescription that
			// also carries the hero.
			PlayerDescription playerDescription = new PlayerDescription()
			{
				type = PlayerType.Player,
				userId = user.userId,
				userName = user.socialData.screenName,
				hero = heroData
			};
			return playerDescription;
		}
		
		public override IGameSimulation CreateGameSimulation(string battleId, BattleDescriptionBase battleDescription)
		{
			// This cast, like the one in CreatePveBattleDescription, throws if the stored item is
			// not the M3W StaticGameData.
			Games.M3W.Data.Static.StaticGameData staticGameData = (Games.M3W.Data.Static.StaticGameData) M3WApplication.instance.staticGameDataCollection.GetItem(Games.M3W.MagicNumbers.gameType);
			Games.M3W.Sim.GameSimulation battleSim = new Games.M3W.Sim.GameSimulation(
				battleId,
				staticGameData
			);
			battleSim.Initialize(battleDescription);
			return battleSim;
		}
		
		public override GameVisualizationBase CreateGameVisualization(IGameSimulation simulation)
		{
			Games.M3W.Data.Static.StaticGameData staticGameData = (Games.M3W.Data.Static.StaticGameData) M3WApplication.instance.staticGameDataCollection.GetItem(Games.M3W.MagicNumbers.gameType);
			UnityEngine.GameObject battleGO = new UnityEngine.GameObject("GameVis");
			GameVis.M3W.GameVisualization gameVis = battleGO.AddComponent<GameVis.M3W.GameVisualization>();
			gameVis.Initialize(simulation, staticGameData);
			return gameVis;
		}
		
		public BattleDescriptionBase CreatePveBattleDescription()
		{
			Games.M3W.Data.Static.StaticGameData staticGameData = (Games.M3W.Data.Static.StaticGameData) M3WApplication.instance.staticGameDataCollection.GetItem(Games.M3W.MagicNumbers.gameType);
			BattleDescriptionBase battleDescription = new BattleDescriptionBase()
			{
				gameType = Games.M3W.MagicNumbers.gameType,
				battleName = "Pve battle",
				rules = new BattleRules()
				{
					turnTimeLimit = 30,
					boardColumnCount = 8,
					boardRowCount = 6,
					towerHealth = 20,
					elements = new System.Collections.Generic.Dictionary<string, int>()
					{
						{"RedPawn", 1},
						{"GreenPawn", 1},
						{"BluePawn", 1},
						{"YellowPawn", 1}
					}
				},
				players = new System.Collections.Generic.Dictionary<string, PlayerDescriptionBase>()
			};
			
			PlayerDescriptionBase localPlayerDescription = GetPlayerDescription();
			battleDescription.players.Add(localPlayerDescription.userId, localPlayerDescription);
			
			// The AI hero type is a random entry of heroTypes and can match the player's own type;
			// its HeroData is filled the same way as in GetPlayerDescription.
			var heroType = RandomUtils.RandomDictElement(staticGameData.heroTypes);
			var heroData = new Games.M3W.Data.HeroData
			{
				type = heroType.id, mana = heroType.mana, maxMana = heroType.mana, manaPerRound = heroType.manaPerRound 
			};
			if (heroType.skills != null)
			{
				heroData.skills = new System.Collections.Generic.List<string>();
				foreach (string skill in heroType.skills)
				{
					heroData.skills.Add(skill);
				}
			}
			PlayerDescription aiPlayerDescription = new PlayerDescription()
			{
				userId = "ai",
				userName = "AI Player",
				type = PlayerType.AI,
				hero = heroData
			};
			// The AI's fixed id ai must differ from the local userId, or Add throws.
			battleDescription.players.Add(aiPlayerDescription.userId, aiPlayerDescription);
			
			return battleDescription;
		}
	}
}
