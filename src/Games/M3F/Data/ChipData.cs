/*
 * Serializable element data that adds the chip type id; MakeClone copies id and chip type.
 */
using ProtoBuf;
using Games.Common.Data;

namespace Games.M3F.Data
{
	[ProtoContract]
	public class ChipData : ElementData
	{
		[ProtoMember(1)] public string chipType;

		public override ElementData MakeClone()
		{
			var target = new ChipData();
			target.id = id;
			target.chipType = chipType;
			return target;
		}
	}
}
