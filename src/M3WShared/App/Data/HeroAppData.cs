/*
 * Serialisable record of a player's hero: id, type, level, experience and two skill lists, with a
 * copy.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace M3WShared.App.Data {
	[ProtoContract]
	public class HeroAppData {
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public string type;
		[ProtoMember(3)]
		public int level;
		[ProtoMember(4)]
		public int exp;
		[ProtoMember(5)] 
		public List<string> unlockedSkills;
		[ProtoMember(6)]
		public List<string> activeSkills;

		public HeroAppData MakeClone() {
			var clone = new HeroAppData {id = id, type = type, level = level, exp = exp};
			// Each list is rebuilt rather than shared, so changing the copy's skills leaves this
			// record unchanged; strings are immutable and can be shared, and a null list stays
			// null.
			if (unlockedSkills != null) {
				clone.unlockedSkills = new List<string>();
				foreach (var unlockedSkill in unlockedSkills) {
					clone.unlockedSkills.Add(unlockedSkill);
				}
			}

			if (activeSkills != null) {
				clone.activeSkills = new List<string>();
				foreach (var activeSkill in activeSkills) {
					clone.activeSkills.Add(activeSkill);
				}
			}

			return clone;
		}
	}
}
