/*
 * Builds and holds the visual grid of a match-3 board: Init creates the cell views, InitElements
 * places the starting pieces, and action views later look up cells and elements here to animate
 * moves. It also acts as the IM3Board for its own M3Calculator, maps grid points to positions,
 * colours cells by occupancy, and finds the cell under the mouse with a raycast. It owns its cells
 * and the elements in its list and disposes them.
 */
using System.Collections.Generic;
using System.Linq;
using Framework.GameCore.Data;
using Games.Common;
using Games.Common.Data;
using UnityEngine;

namespace GameVis.Common
{
	public abstract class M3BoardView : ClientFramework.BasePumpBehaviour,IM3Board<ElementView>
	{
		public int columnCount { get; private set; }
		public int rowCount { get; private set; }

		public M3Calculator<M3BoardView,ElementView> calculator;
		public M3GameVisualization gameVisualization{ get; private set; }

		/// <summary>
		/// The furthest distance, in world units, that GetCellUnderMouse's raycast will reach.
		/// </summary>
		private static float maxCastDistance = 1000;

		/// <summary>
		/// Cells are stored column by column: index = x × rowCount + z, the order Init creates them
		/// in and GetCell reads them back.
		/// </summary>
		public List<CellView> cells = new List<CellView>();

		/// <summary>
		/// Owned piece views; a view found here is what GetElementOnCell returns for its cell.
		/// </summary>
		public List<ElementView> elements = new List<ElementView>();

		protected M3BoardView()
		{
		}

		public void Init(M3GameVisualization gameVisualization,int columnCount, int rowCount)
		{
			this.gameVisualization = gameVisualization;
			this.columnCount = columnCount;
			this.rowCount = rowCount;

			// The calculator is given this board and is disposed in Dispose.
			calculator = new M3Calculator<M3BoardView, ElementView>(this);

			var prefab = Resources.Load<GameObject>(gameVisualization.settings.cellPrefabPath);
			// Outer loop over columns and inner loop over rows, so with 3 columns and 4 rows cell
			// (2,1) lands at index 2 × 4 + 1 = 9.
			for(var i=0;i<columnCount;i++)
			{
				for(var j=0;j<rowCount;j++)
				{
					var pos = CellPointToVector3(new CellPoint(i,j));

					var go = (GameObject)GameObject.Instantiate(prefab,pos,Quaternion.identity);
					// With worldPositionStays false, pos becomes the cell's local position, so the
					// grid is laid out relative to the board's transform.
					go.transform.SetParent(transform, false);
					var cellView = go.AddComponent<CellView>();
					cellView.pos = new CellPoint(i,j);
					cells.Add(cellView);
				}
			}
		}

		public Vector3 CellPointToVector3(CellPoint point)
		{
			var width = 2f;
			// Cells are 2 units apart, x grows to the right and z grows toward negative world z,
			// and the grid is centred on the origin. With 3 columns and 4 rows the offset is
			// (2,0,-3), so (0,0) maps to (-2,0,3) and (2,3) maps to (2,0,-3).
			return new Vector3(point.x*width,0,-point.z*width) - new Vector3((columnCount-1)*width,0,-(rowCount-1)*width)*0.5f;
		}

		public void InitElements(List<CellData> cellDataList)
		{
			// Each cell's starting element is created through the subclass's CreateElementView and
			// added to the owned list.
			foreach(var cellData in cellDataList)
			{
				var element = CreateElementView(cellData.element,cellData.pos);
				elements.Add(element);
			}
		}

		public abstract ElementView CreateElementView(ElementData elementData, CellPoint cellPoint);

		public CellView GetCell(CellPoint pos)
		{
			// A point outside the grid yields null instead of reading a wrong index.
			if(pos.x < 0 || pos.x > columnCount - 1 || pos.z < 0 || pos.z > rowCount - 1)
			{
				return null;
			}

			return cells[pos.x*rowCount+pos.z];
		}

		public ElementView GetElementOnCell(CellPoint pos)
		{
			// This is a linear search that returns the first element whose cellPoint equals pos,
			// or null if the cell is empty.
			return elements.FirstOrDefault(elementView=>elementView.cellPoint==pos);
		}

		public ElementView GetElement(int elementId)
		{
			return elements.FirstOrDefault(elementView=>elementView.id==elementId);
		}

		public virtual void SetDefaultHighlightMode()
		{
			// Empty cells are set fully transparent and occupied cells half-transparent white, so
			// this depends on the elements list being up to date.
			foreach(var cell in cells)
			{
				var element = GetElementOnCell(cell.pos);
				if(element==null)
				{
					cell.SetColor(new Color(0,0,0,0));
				}else
				{
					cell.SetColor(new Color(1,1,1,0.5f));
				}
			}
		}

		public CellView GetCellUnderMouse()
		{
			RaycastHit hit;
			GameObject go;

			// The ray is cast only against the layers in mask 1024.
			if(Cast(out hit, out go, 1024))
			{
				// The hit may be a child collider, so the CellView is found by searching up the
				// parent chain.
				return go.GetComponentInParent<CellView>();
			}
			return null;
		}

		public virtual bool ElementCanMove(ElementView elementView)
		{
			return true;
		}

		public override void Dispose()
		{
			if(isDisposed) return;

			// The calculator is disposed first, then every owned cell and element, and each list
			// is cleared so nothing keeps a reference to a disposed view.
			calculator.Dispose();
			calculator = null;

			foreach(var cell in cells)
			{
				cell.Dispose();
			}
			cells.Clear();

			foreach(var e in elements)
			{
				e.Dispose();
			}
			elements.Clear();

			gameVisualization = null;

			base.Dispose();
		}

		#region Utils

		protected static bool Cast(out RaycastHit hit, out GameObject go, int mask)
		{
		    go = null;

			// The ray runs from Camera.main through the current mouse position.
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray,out hit,maxCastDistance,mask))
			{
				go = hit.transform.gameObject;
				return true;
			}
			return false;
		}

		#endregion
	}
}
