/*
 * Serializable chip definition pairing a string id with an element color, cloned field by field.
 */
using ProtoBuf;
using Framework.GameCore.Data;
using Games.Common.Data;

namespace Games.M3F.Data.Static
{
	[ProtoContract]
	public class ChipType
	{
		[ProtoMember(1)] public string id;
		[ProtoMember(2)] public ElementColor color;

		public ChipType MakeClone()
		{
			var target = new ChipType();
			target.id = id;
			target.color = color;
			return target;
		}
	}
}
