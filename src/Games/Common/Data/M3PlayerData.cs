/*
 * Per-player match-three data that adds a score to the base player data and can clone itself.
 */
namespace Games.Common.Data
{ 
	using System;
	using ProtoBuf;
	using Framework.GameCore.Data;
	using Framework.GameCore;

	[ProtoContract]
	public class M3PlayerData : PlayerDataBase
	{ 
		[ProtoMember(1)]
		public System.Int32 score;

		public M3PlayerData()
		{
		}

		public override PlayerDataBase MakeClone()
		{
			var clone = new M3PlayerData();
			CopyParameters(clone);
			return clone;
		}

		/// <summary>
		/// The base fields are copied first, then the score on top.
		/// </summary>
		protected override void CopyParameters(PlayerDataBase target1)
		{
			base.CopyParameters(target1);
			M3PlayerData target = (M3PlayerData)target1;
			target.score = score;
		}
	}
}
