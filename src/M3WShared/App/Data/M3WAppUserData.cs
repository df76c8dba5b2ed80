/*
 * Adds the player's heroes, keyed by int, to the shared user data; copying runs the base copy and
 * then clones each hero.
 */
using System.Collections.Generic;
using Framework.Photon.Data.Users;
using ProtoBuf;

namespace M3WShared.App.Data {
	[ProtoContract]
	public class M3WAppUserData : AppUserData {
		[ProtoMember(1)]
		public Dictionary<int, HeroAppData> heroes;

		public override AppUserData MakeClone() {
			var clone = new M3WAppUserData();
			CopyParametersTo(clone);
			return clone;
		}

		protected override void CopyParametersTo(AppUserData target) {
			base.CopyParametersTo(target);
			var targetT = (M3WAppUserData)target;
			// A null map stays null; each hero is cloned with HeroAppData.MakeClone, so a null
			// hero value throws.
			if (heroes != null) {
				targetT.heroes = new Dictionary<int, HeroAppData>();
				foreach (var keyValuePair in heroes) {
					targetT.heroes.Add(keyValuePair.Key, keyValuePair.Value.MakeClone());
				}
			}
		}

		public override string ToString() {
			// Shows counts, not contents; e.g. 3 resources and no heroes map give resources=3
			// heroes=0.
			return string.Format("[M3WAppUserData id={0} resources={1} heroes={2}]", id, resources != null ? resources.Count : 0, heroes != null ? heroes.Count : 0);
		}

	}
}
