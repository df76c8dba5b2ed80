/*
 * One board slot at a fixed column and row that holds at most one element and can report its state
 * as CellData.
 */
namespace Games.Common.Sim
{ 
	using System;
	using Framework.GameCore.Data;
	using Framework.GameCore;
	using Games.Common.Data;
	using Games.Common.Data.Actions;

	public class Cell
	{ 
		private Element _element;

		public Cell(System.Int32 column, System.Int32 row)
		{
			this.column = column;
			this.row = row;
		}

		public System.Int32 column
		{
			get;
			private set;
		}

		public System.Int32 row
		{
			get;
			private set;
		}

		public Element element
		{
			get
			{
				return _element;
			}

			// Putting an element into an occupied cell throws, so a move must first clear the slot
			// to null, as SwapElements does.
			set
			{
				if (_element != null && value != null)
				{
					throw new Exception("leak");
				}

				_element = value;
			}
		}

		public virtual CellData GetData()
		{
			var data = new CellData
			{ 
				pos = new CellPoint(column, row),
				element = element != null? element.GetData(): null, 
			};
			return data;
		}

		public void Dispose()
		{
			if (element != null)
			{
				element.Dispose();
				element = null;
			}
		}
	}
}
