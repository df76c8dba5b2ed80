/*
 * Builds chip views for the board: the element's chip type picks a prefab under Resources, which
 * is instantiated at its cell and tagged with id, type and a copy of the cell point.
 */
using Framework.GameCore.Data;
using Games.M3F.Data;
using Games.M3F.Data.Static;
using GameVis.Common;
using UnityEngine;
using ElementColor = Games.Common.Data.ElementColor;
using ElementData = Games.Common.Data.ElementData;

namespace GameVis.M3F {
	public class BoardView : M3BoardView {
		public override ElementView CreateElementView(ElementData elementData, CellPoint cellPoint) {
			var chipData = (ChipData) elementData;
			// A hard cast throws on a non-chip element, so this check only catches null input.
			if( chipData == null ) {
				return null;
			}

			var gameVisualization = (GameVisualization) this.gameVisualization;
			ChipType chipType = gameVisualization.staticGameData.chipTypes[chipData.chipType];
			var itemGO = Resources.Load<GameObject>("M3F/Chips/" + chipType.id);
			var cell = GetCell(cellPoint);
			var go = (GameObject) Instantiate(itemGO, cell.transform.position, Quaternion.identity);
			go.name = chipType.id + " " + cellPoint.x + " " + cellPoint.z;
			// With worldPositionStays false, the cell's world position becomes the local position
			// under the board.
			go.transform.SetParent(transform, false);

			ChipView chipView = go.AddComponent<ChipView>();
			chipView.id = chipData.id;
			chipView.chipType = chipType;
			chipView.cellPoint = cellPoint.MakeClone();
			return chipView;
		}
	}
}
