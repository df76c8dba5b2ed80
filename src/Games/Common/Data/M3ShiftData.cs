/*
 * A serializable pair of cell points, from and to; its clone copies both points through their own
 * MakeClone.
 */
namespace Games.Common.Data
{ 
	using ProtoBuf;
	using Framework.GameCore.Data;
	using Framework.GameCore;

	[ProtoContract]
	public class M3ShiftData
	{ 
		[ProtoMember(1)]
		public CellPoint from;

		[ProtoMember(2)]
		public CellPoint to;

		public M3ShiftData()
		{
		}

		public M3ShiftData MakeClone()
		{
			return new M3ShiftData
		{ 
				from = from.MakeClone(),
				to = to.MakeClone(),
			};
		}
	}
}
