/*
 * A serializable matched line: the cells it covers, its color and its score.
 */
namespace Games.Common.Data
{ 
	using System;
	using System.Collections.Generic;
	using ProtoBuf;
	using Framework.GameCore.Data;
	using Framework.GameCore;

	[ProtoContract]
	public class MatchLineData
	{ 
		[ProtoMember(1)]
		public List<CellPoint> matches;

		[ProtoMember(2)]
		public ElementColor color;

		[ProtoMember(3)]
		public System.Int32 score;

		public MatchLineData()
		{
		}

		/// <summary>
		/// Score and color are copied directly and each cell point is cloned; a null matches list
		/// stays null in the clone.
		/// </summary>
		public MatchLineData MakeClone()
		{
			var clone = new MatchLineData
			{ 
				score = score,
				color = color,
			};
			if (matches != null)
			{
				clone.matches = new List<CellPoint>();
				foreach (var match in matches)
				{
					clone.matches.Add(match.MakeClone());
				}
			}

			return clone;
		}
	}
}
