/*
 * Holds an effect's type string, started flag and turn count; MakeClone returns a separate copy of
 * all three.
 */
using ProtoBuf;

namespace Games.M3W.Data.Effects
{
	[ProtoContract]
	public class EffectData
	{
		[ProtoMember(1)] public string type;
		[ProtoMember(2)] public bool started;
		[ProtoMember(3)] public int turns;

		public EffectData()
		{ }

		public EffectData MakeClone()
		{
			var clone = new EffectData
			{
				type = type,
				started = started,
				turns = turns
			};

			return clone;
		}
	}
}
