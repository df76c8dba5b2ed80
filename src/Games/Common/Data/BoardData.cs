/*
 * Serialisable board snapshot holding its size and list of cells, with a deep copy.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using ProtoBuf;

namespace Games.Common.Data {
	[ProtoContract]
	public class BoardData {
		[ProtoMember(1)]
		public int rowCount;
		[ProtoMember(2)]
		public int columnCount;
		[ProtoMember(3)]
		public List<CellData> cells;

		public BoardData MakeClone() {
			var clone = new BoardData {rowCount = rowCount, columnCount = columnCount };
			// The copy is presized to the source count, and each cell is cloned through
			// CellData.MakeClone, so editing the copy's cells leaves this board's cells untouched.
			if (cells != null) {
				clone.cells = new List<CellData>(cells.Count);
				foreach (var cell in cells) {
					clone.cells.Add(cell.MakeClone());
				}
			}

			return clone;
		}

	}
}
