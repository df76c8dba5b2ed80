/*
 * Board element for this mode whose color comes from its chip type and whose data is a ChipData of
 * its id and chip type id.
 */
using Games.M3F.Data;
using Games.M3F.Data.Static;
using Games.Common.Data;
using Games.Common.Sim;

namespace Games.M3F.Sim
{
	public class Unit : Element
	{
		public Unit(int id, ChipType chipType)
		{
			this.id = id;
			this.chipType = chipType;
		}

		public ChipType chipType { get; protected set; }

		public override ElementColor GetColor()
		{
			return chipType.color;
		}

		public override ElementData GetData()
		{
			var chipData = new ChipData
			{
				id = id,
				chipType = chipType.id,
			};
			return chipData;
		}

		/// <summary>
		/// Clears chipType after base disposal, so GetColor and GetData need a unit that is not
		/// disposed.
		/// </summary>
		public override void Dispose()
		{
			if (isDisposed)
				return;

			base.Dispose();
			chipType = null;
		}
	}
}
