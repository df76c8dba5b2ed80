/*
 * Serialisable battle rules for this game, adding turn time limit and board size to the base
 * rules, with a copy.
 */
using System;
using Framework.GameCore.Data;
using ProtoBuf;

namespace Games.Common.Data {
	[ProtoContract]
	public class M3BattleRules : BattleRulesBase {
		[ProtoMember(1)]
		public int turnTimeLimit;
		[ProtoMember(2)]
		public int boardColumnCount;
		[ProtoMember(3)]
		public int boardRowCount;

		public override BattleRulesBase MakeClone() {
			var clone = new M3BattleRules();
			CopyParameters(clone);
			return clone;
		}

		/// <summary>
		/// Base parameters are copied first; the target is cast to M3BattleRules, so it must be
		/// one, as MakeClone ensures.
		/// </summary>
		protected override void CopyParameters(BattleRulesBase target) {
			base.CopyParameters(target);
			var targetT = (M3BattleRules) target;
			targetT.turnTimeLimit = turnTimeLimit;
			targetT.boardColumnCount = boardColumnCount;
			targetT.boardRowCount = boardRowCount;
		}

		public override string ToString() {
			// E.g. a limit of 30 and 8 columns by 9 rows print "[M3BattleRules turnTimeLimit=30
			// boardColumnCount=8 boardRowCount=9]".
			return String.Format("[M3BattleRules turnTimeLimit={0} boardColumnCount={1} boardRowCount={2}]", turnTimeLimit, boardColumnCount, boardRowCount);
		}

	}
}
