/*
 * Serialisable result of an action on one cell: where, whether it failed, and any new element.
 */
using Framework.GameCore.Data;
using ProtoBuf;

namespace Games.Common.Data {
	[ProtoContract]
	public class CellActionResult {
		[ProtoMember(1)]
		public CellPoint cellPoint;
		[ProtoMember(2)]
		public bool failed;
		[ProtoMember(3)]
		public ElementData newElement;

		public CellActionResult MakeClone() {
			// newElement may be null and stays null; cellPoint is cloned unconditionally, so it
			// must be set.
			var clone = new CellActionResult {cellPoint = cellPoint.MakeClone(), failed = failed, newElement = newElement != null ? newElement.MakeClone() : null};
			return clone;
		}

	}
}
