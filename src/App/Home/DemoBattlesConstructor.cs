/*
 * Builds two preset M3W battle descriptions, a mid-game one and a late-game one, that ignore the
 * hero type's own stats. The local player gets a fixed mana, mana per round and skill list, and
 * the AI gets a MakeClone of that hero data with a randomly chosen hero type. Compared with the
 * mid preset, the late preset raises tower health from 20 to 30 and adds a fifth pawn element. It
 * also doubles mana to 20 and mana per round to 2.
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

namespace App.Home
{
	public class DemoBattlesConstructor
	{
		public DemoBattlesConstructor()
		{
		}
		
		public BattleDescriptionBase CreateMidGameDescription()
		{
			// The static data is used only to pick the AI hero type further down.
			Games.M3W.Data.Static.StaticGameData staticGameData = (Games.M3W.Data.Static.StaticGameData) M3WApplication.instance.staticGameDataCollection.GetItem(Games.M3W.MagicNumbers.gameType);
			
			BattleDescriptionBase battleDescription = new BattleDescriptionBase()
			{
				gameType = Games.M3W.MagicNumbers.gameType,
				battleName = "Pve battle",
				rules = new BattleRules()
				{
					turnTimeLimit = 30,
					boardColumnCount = 8,
					boardRowCount = 7,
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
			
			// Needs an M3WAppUser with a current hero; only the hero type's id is used, not its
			// mana or skills.
			M3WAppUser user = (M3WAppUser) M3WApplication.instance.appUser;
			HeroType heroType = user.currentHero.type;
			// Mana and maxMana are both 10, so the hero starts full.
			var heroData = new Games.M3W.Data.HeroData
			{
				type = heroType.id,
				mana = 10,
				maxMana = 10,
				manaPerRound = 1,
				skills = new System.Collections.Generic.List<string>()
				{
					"DamageOneUnit",
					"StunRow",
					"PromoteOneUnit",
					"ShieldOneTower",
					"SabotageOneTower",
					"Match4Bishop",
					"Match5Knight"
				}
			};
			PlayerDescription playerDescription = new PlayerDescription()
			{
				type = PlayerType.Player,
				userId = user.userId,
				userName = user.socialData.screenName,
				hero = heroData
			};
			battleDescription.players.Add(playerDescription.userId, playerDescription);
				
			heroType = RandomUtils.RandomDictElement(staticGameData.heroTypes);
			// The AI hero is MakeClone of the player's HeroData with its type replaced by a random
			// hero type, which may equal the player's type.
			heroData = heroData.MakeClone();
			heroData.type = heroType.id;
			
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
		
		public BattleDescriptionBase CreateLateGameDescription()
		{
			Games.M3W.Data.Static.StaticGameData staticGameData = (Games.M3W.Data.Static.StaticGameData) M3WApplication.instance.staticGameDataCollection.GetItem(Games.M3W.MagicNumbers.gameType);
			
			// Has the same structure as CreateMidGameDescription; only the numbers, the extra
			// PurplePawn element and the skill list differ.
			BattleDescriptionBase battleDescription = new BattleDescriptionBase()
			{
				gameType = Games.M3W.MagicNumbers.gameType,
				battleName = "Pve battle",
				rules = new BattleRules()
				{
					turnTimeLimit = 30,
					boardColumnCount = 8,
					boardRowCount = 7,
					towerHealth = 30,
					elements = new System.Collections.Generic.Dictionary<string, int>()
					{
						{"RedPawn", 1},
						{"GreenPawn", 1},
						{"BluePawn", 1},
						{"YellowPawn", 1},
						{"PurplePawn", 1}
					}
				},
				players = new System.Collections.Generic.Dictionary<string, PlayerDescriptionBase>()
			};
			
			M3WAppUser user = (M3WAppUser) M3WApplication.instance.appUser;
			HeroType heroType = user.currentHero.type;
			var heroData = new Games.M3W.Data.HeroData
			{
				type = heroType.id,
				mana = 20,
				maxMana = 20,
				manaPerRound = 2,
				skills = new System.Collections.Generic.List<string>()
				{
					"PromoteOneUnit",
					"DamageArea",
					"StunRow",
					"DefenceLine",
					"SabotageAllTowers",
					"RepairAllTowers",
					"Match4Bishop",
					"Match5Knight"
				}
			};
			PlayerDescription playerDescription = new PlayerDescription()
			{
				type = PlayerType.Player,
				userId = user.userId,
				userName = user.socialData.screenName,
				hero = heroData
			};
			battleDescription.players.Add(playerDescription.userId, playerDescription);
			
			// As in the mid-game preset, the AI hero is a MakeClone of the player's data with only
			// its type overwritten by a random pick.
			heroType = RandomUtils.RandomDictElement(staticGameData.heroTypes);
			heroData = heroData.MakeClone();
			heroData.type = heroType.id;
			
			PlayerDescription aiPlayerDescription = new PlayerDescription()
			{
				userId = "ai",
				userName = "AI Player",
				type = PlayerType.AI,
				hero = heroData
			};
			battleDescription.players.Add(aiPlayerDescription.userId, aiPlayerDescription);
			
			return battleDescription;
		}
	}
}
