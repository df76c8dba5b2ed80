/*
 * Is one board cell, with its grid position, whose colour is set on the material of its child
 * object "Obj".
 */
using Framework.GameCore.Data;
using UnityEngine;

namespace GameVis.Common
{
	public class CellView : ClientFramework.BasePumpBehaviour
	{
		public CellPoint pos;

		private Material _material;

		public CellView()
		{
		}

		public void SetColor(Color color)
		{
			if(_material==null)
			{
				// The material is looked up once and cached. In Unity, Renderer.material gives
				// this renderer its own material instance, so the colour changes only this cell.
				_material = transform.Find("Obj").GetComponent<MeshRenderer>().material;
			}
			_material.color = color;
		}

		public override void Dispose()
		{
			if(isDisposed) return;

			_material = null;

			base.Dispose();
		}
	}
}
