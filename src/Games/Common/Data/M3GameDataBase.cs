/*
 * Serializable match-three game state that other game data classes build on. CopyParameters clones
 * every reference field, so the copy can change without touching the source.
 */
namespace Games.Common.Data
{ 
	using System;
	using System.Collections.Generic;
	using ProtoBuf;
	using Framework.GameCore.Data;
	using Framework.GameCore;

	[ProtoContract]
	public abstract class M3GameDataBase : GameDataBase
	{ 
		[ProtoMember(1)]
		public M3BattleRules rules;

		[ProtoMember(2)]
		public Dictionary<System.Int32, M3PlayerData> players;

		[ProtoMember(3)]
		public BoardData board;

		[ProtoMember(4)]
		public Framework.GameCore.GameState state;

		[ProtoMember(5)]
		public System.Int32 roundNum;

		[ProtoMember(6)]
		public System.Int64 turnStartTime;

		[ProtoMember(7)]
		public System.Int32 currentPlayerId;

		[ProtoMember(8)]
		public List<GameEventBase> roundEvents;

		protected M3GameDataBase()
		{
		}

		/// <summary>
		/// The target must be an M3GameDataBase or the cast throws. Players are re-keyed by each
		/// clone's own id, not by the source key, so two players with the same id make
		/// Dictionary.Add throw. A null players or roundEvents list leaves the target's field as it
		/// was.
		/// </summary>
		protected override void CopyParameters(GameDataBase target1)
		{
			M3GameDataBase target = (M3GameDataBase)target1;
			target.rules = (M3BattleRules)rules.MakeClone();
			if (players != null)
			{
				target.players = new Dictionary<System.Int32, M3PlayerData>();
				foreach (var player in players . Values)
				{
					target.players.Add(player.id, (M3PlayerData)player.MakeClone());
				}
			}

			target.board = board.MakeClone();
			target.state = state;
			target.roundNum = roundNum;
			target.turnStartTime = turnStartTime;
			target.currentPlayerId = currentPlayerId;
			if (roundEvents != null)
			{
				target.roundEvents = new List<GameEventBase>();
				foreach (var roundEvent in roundEvents)
				{
					target.roundEvents.Add((GameEventBase)roundEvent.MakeClone());
				}
			}
		}
	}
}
