/*
 * Holds a skill's type string; MakeClone returns a new instance with the same type.
 */
using ProtoBuf;

namespace Games.M3W.Data.Skills
{
	[ProtoContract]
	public class SkillData
	{
		[ProtoMember(1)] public string type;

		public SkillData()
		{ }

		public SkillData MakeClone()
		{
			var clone = new SkillData
			{
				type = type
			};

			return clone;
		}
	}
}
