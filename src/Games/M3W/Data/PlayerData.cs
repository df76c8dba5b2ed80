/*
 * Adds towers, a hero and a skills map to the inherited player data; cloning runs the base copy
 * first, then clones each collection entry by entry.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using Games.M3W.Data.Skills;
using Games.Common.Data;
using ProtoBuf;

namespace Games.M3W.Data
{
	[ProtoContract]
	public class PlayerData : M3PlayerData
	{
		[ProtoMember(1)] public List<TowerData> towers;
		[ProtoMember(3)] public HeroData hero;
		[ProtoMember(4)] public Dictionary<string, SkillData> skills;

		public PlayerData()
		{ }

		public override PlayerDataBase MakeClone()
		{
			var clone = new PlayerData();
			CopyParameters(clone);
			return clone;
		}

		protected override void CopyParameters(PlayerDataBase target)
		{
			base.CopyParameters(target);

			var clone = (PlayerData)target;

			// Unlike hero and skills, towers is never null on a clone, since a null source yields
			// an empty list.
			clone.towers = new List<TowerData>();
			if (towers != null)
				foreach (var tower in towers)
					clone.towers.Add(tower.MakeClone());

			clone.hero = hero != null ? hero.MakeClone() : null;

			// Null skills stay null.
			if (skills != null)
			{
				clone.skills = new Dictionary<string, SkillData>();
				foreach (var pair in skills)
					clone.skills.Add(pair.Key, pair.Value.MakeClone());
			}
		}
	}
}
