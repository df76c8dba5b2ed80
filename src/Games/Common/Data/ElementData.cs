/*
 * Base for serialisable board elements, each with an id and its own deep copy.
 */
using ProtoBuf;

namespace Games.Common.Data {
	[ProtoContract]
	public abstract class ElementData {
		[ProtoMember(1)]
		public int id;

		public abstract ElementData MakeClone();
	}
}
