/*
 * Adds tower health, a string-to-int elements map and a training flag to the inherited rules;
 * cloning copies the base rules first, then these fields.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using Games.Common.Data;
using ProtoBuf;

namespace Games.M3W.Data
{
	[ProtoContract]
	public class BattleRules : M3BattleRules
	{
		[ProtoMember(1)] public int towerHealth;
		[ProtoMember(4)] public Dictionary<string, int> elements;
		[ProtoMember(5)] public bool training;

		public BattleRules()
		{}

		public override BattleRulesBase MakeClone()
		{
			var clone = new BattleRules();
			CopyParameters(clone);
			return clone;
		}

		protected override void CopyParameters(BattleRulesBase target)
		{
			base.CopyParameters(target);

			var clone = (BattleRules)target;

			clone.towerHealth = towerHealth;
			clone.training = training;

			// A null map stays null; otherwise a new map receives the same pairs.
			if (elements != null)
			{
				clone.elements = new Dictionary<string, int>();
				foreach (var pair in elements)
					clone.elements.Add(pair.Key, pair.Value);
			}
		}

		/// <summary>
		/// The summary omits elements and training; for example, limit 30, an 8 by 8 board and
		/// health 10 give "[BattleRules turnTimeLimit=30 boardColumnCount=8 boardRowCount=8
		/// towerHealth=10]".
		/// </summary>
		public override string ToString()
		{
			return string.Format("[BattleRules turnTimeLimit={0} boardColumnCount={1} boardRowCount={2} towerHealth={3}]",
				turnTimeLimit, boardColumnCount, boardRowCount, towerHealth);
		}
	}
}
