/*
 * Serialisable fill action mapping cells to the elements placed in them, with a deep copy.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using ProtoBuf;

namespace Games.Common.Data.Actions {
	[ProtoContract]
	public class FillActionData : GameActionData {
		public override byte type { get { return (byte)GameActionType.Fill; } }

		[ProtoMember(1)]
		public Dictionary<CellPoint, ElementData> elements;

		public override GameActionData MakeClone() {
			var clone = new FillActionData {playerId = playerId};
			// A null map stays null; otherwise each key and element is cloned, and a null element
			// value throws.
			if (elements != null) {
				clone.elements = new Dictionary<CellPoint, ElementData>();
				foreach (var element in elements) {
					clone.elements.Add(element.Key.MakeClone(), element.Value.MakeClone());
				}
			}

			return clone;
		}
	}
}
