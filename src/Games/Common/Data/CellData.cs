/*
 * Serialisable cell holding its position and element, with a deep copy.
 */
using Framework.GameCore.Data;
using ProtoBuf;

namespace Games.Common.Data {
	[ProtoContract]
	public class CellData {
		[ProtoMember(1)]
		public CellPoint pos;
		[ProtoMember(2)]
		public ElementData element;

		public CellData MakeClone() {
			// A null element stays null; pos is always cloned and must be set.
			var clone = new CellData { pos = pos.MakeClone(), element = element != null ? element.MakeClone() : null };
			return clone;
		}

	}
}
