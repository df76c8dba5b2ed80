/*
 * Is the abstract base for a piece on the board, with an id and the cell it occupies; subclasses
 * supply the element's colour.
 */
using Framework.GameCore.Data;
using Games.Common;
using Games.Common.Data;
using UnityEngine;

namespace GameVis.Common
{
	public abstract class ElementView : ClientFramework.BasePumpBehaviour, IM3Element
	{
		public int id;
		/// <summary>
		/// The board finds elements by this field, and the swap and shift actions reassign it, so
		/// it must always hold the element's current cell.
		/// </summary>
		public CellPoint cellPoint;

		protected ElementView()
		{
		}

		#region IM3Element implementation

		public abstract ElementColor GetColor();

		#endregion
	}
}
