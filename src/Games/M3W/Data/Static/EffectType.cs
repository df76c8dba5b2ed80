/*
 * Describes an effect kind by id, target type, active flag, turns and name; MakeClone copies each
 * field by value into a new instance.
 */
using ProtoBuf;

namespace Games.M3W.Data.Static
{
	[ProtoContract]
	public class EffectType
	{
		[ProtoMember(1)] public string id;
		[ProtoMember(2)] public EffectTargetType targetType;
		[ProtoMember(3)] public bool active;
		[ProtoMember(4)] public int turns;
		[ProtoMember(5)] public string name;

		public EffectType()
		{ }

		public EffectType MakeClone()
		{
			var clone = new EffectType
			{
				id = id,
				targetType = targetType,
				active = active,
				turns = turns,
				name = name
			};

			return clone;
		}
	}
}
