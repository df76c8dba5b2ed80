/*
 * Serialisable shift action listing element shifts, with a deep copy.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Games.Common.Data.Actions {
	[ProtoContract]
	public class ShiftActionData : GameActionData {
		public override byte type { get { return (byte)GameActionType.Shift; } }

		[ProtoMember(1)]
		public List<M3ShiftData> shifts;

		public override GameActionData MakeClone() {
			var clone = new ShiftActionData {playerId = playerId};
			// A null list stays null; an empty one becomes a new empty list, and each shift is
			// cloned through its own MakeClone.
			if (shifts != null) {
				clone.shifts = new List<M3ShiftData>();
				foreach (var shift in shifts) {
					clone.shifts.Add(shift.MakeClone());
				}
			}

			return clone;
		}
	}
}
