/*
 * Serialisable match action listing the matched lines, with a deep copy.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Games.Common.Data.Actions {
	[ProtoContract]
	public class MatchActionData : GameActionData {
		public override byte type { get { return (byte)GameActionType.Match; } }

		[ProtoMember(1)]
		public List<MatchLineData> matches;

		public override GameActionData MakeClone() {
			var clone = new MatchActionData {playerId = playerId};
			// A null list stays null; an empty one becomes a new empty list, and each line is
			// cloned through its own MakeClone.
			if (matches != null) {
				clone.matches = new List<MatchLineData>();
				foreach (var match in matches) {
					clone.matches.Add(match.MakeClone());
				}
			}

			return clone;
		}
	}
}
