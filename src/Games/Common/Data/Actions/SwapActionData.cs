/*
 * Serialisable swap action listing the swapped cells, with a deep copy.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using ProtoBuf;

namespace Games.Common.Data.Actions {
	[ProtoContract]
	public class SwapActionData : GameActionData {
		public override byte type { get { return (byte)GameActionType.Swap; } }

		[ProtoMember(1)]
		public List<CellPoint> cells;

		public override GameActionData MakeClone() {
			var clone = new SwapActionData {playerId = playerId};
			// A null list stays null; an empty one becomes a new empty list, and each cell point
			// is cloned through its MakeClone.
			if (cells != null) {
				clone.cells = new List<CellPoint>();
				foreach (var cell in cells) {
					clone.cells.Add(cell.MakeClone());
				}
			}

			return clone;
		}
	}
}
