/*
 * Static configuration for this mode that takes its id from MagicNumbers and holds chip types by
 * string id.
 */
using System.Collections.Generic;
using ProtoBuf;
using Framework.Common;
using Framework.GameCore.Data;
using Games.Common.Data;

namespace Games.M3F.Data.Static
{
	[ProtoContract]
	public class StaticGameData : StaticGameDataBase
	{
		[ProtoMember(1)] public Dictionary<string, ChipType> chipTypes;

		public StaticGameData()
		{
		}

		public override string id {
			get { return MagicNumbers.gameType; }
		}

		/// <summary>
		/// The clone is rebuilt keyed by each chip type's own id, not the original keys. Entries
		/// whose key and id differ are rekeyed, and two entries sharing an id make Add throw.
		/// </summary>
		public override StaticGameDataBase MakeClone()
		{
			var target = new StaticGameData();
			if (chipTypes != null)
			{
				target.chipTypes = new Dictionary<string, ChipType>();
				foreach (var chipType in chipTypes.Values)
				{
					target.chipTypes.Add(chipType.id, chipType.MakeClone());
				}
			}
			return target;
		}




		/// <summary>
		/// Builds four chip types, red, green, blue and yellow, each keyed by its own id.
		/// </summary>
		public static StaticGameData CreateFakeData()
		{
			var data = new StaticGameData
			{
				chipTypes = new Dictionary<string, ChipType>(),
			};

			var t = new ChipType
			{
				id = "Red",
				color = ElementColor.Red,
			};
			data.chipTypes.Add(t.id, t);

			t = new ChipType
			{
				id = "Green",
				color = ElementColor.Green,
			};
			data.chipTypes.Add(t.id, t);

			t = new ChipType
			{
				id = "Blue",
				color = ElementColor.Blue,
			};
			data.chipTypes.Add(t.id, t);

			t = new ChipType
			{
				id = "Yellow",
				color = ElementColor.Yellow,
			};
			data.chipTypes.Add(t.id, t);

			return data;
		}
	}
}
