/*
 * Protobuf contract for a user id and a name-to-count resource map; MakeClone copies through the
 * virtual CopyParametersTo.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Framework.Photon.Data.Users
{
	[ProtoContract]
	public class AppUserData
	{
		[ProtoMember(1)]
		public string id;

		[ProtoMember(2)]
		public Dictionary<string, int> resources;

		public virtual AppUserData MakeClone()
		{
			var clone = new AppUserData();
			CopyParametersTo(clone);
			return clone;
		}

		protected virtual void CopyParametersTo(AppUserData target)
		{
			target.id = id;
			if (resources != null)
			{
				// The clone gets its own dictionary; a null map stays null.
				target.resources = new Dictionary<string, int>(resources);
			}
		}
	}
}
