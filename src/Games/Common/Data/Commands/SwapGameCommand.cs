/*
 * Serialisable command carrying the cells a player wants to swap; cloning copies the base fields
 * and then each cell.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using Framework.Photon;
using ProtoBuf;

namespace Games.Common.Data.Commands {
	[ProtoContract]
	public class SwapGameCommand : GameCommandBase {
		[ProtoMember(1)]
		public List<CellPoint> cells;

		public override byte type { get { return (byte)GameCommandType.Swap; } }
		
		public override ProtoOperationRequest MakeClone() {
			var clone = new SwapGameCommand();
			CopyParameters(clone);
			return clone;
		}

		protected override void CopyParameters(ProtoOperationRequest targetEvent) {
			base.CopyParameters(targetEvent);
			// The target must be a SwapGameCommand, which MakeClone always passes; any other type
			// throws on this cast.
			var targetT = (SwapGameCommand)targetEvent;
			// Null cells stay null; otherwise each cell is cloned into a new list.
			if (cells != null) {
				targetT.cells = new List<CellPoint>();
				foreach (var cell in cells) {
					targetT.cells.Add(cell.MakeClone());
				}
			}
		}
	}
}
