/*
 * M3W board view: builds unit views from unit data, colors cells by which player owns their unit,
 * blocks moves of stunned units and finds the tower under the mouse.
 */
using ClientFramework;
using Framework.GameCore.Data;
using Games.Common;
using Games.Common.Data;
using Games.M3W.Data;
using Games.M3W.Data.Static;
using System.Linq;
using UnityEngine;

namespace GameVis.M3W
{
	public class BoardView : GameVis.Common.M3BoardView
	{
		public BoardView(): base()
		{
		}

		public override GameVis.Common.ElementView CreateElementView(ElementData elementData, CellPoint cellPoint)
		{
			var unitData = elementData as UnitData;
			if (unitData == null)
			{
				// Element data that is not unit data gets no view.
				return null;
			}
			var cell = GetCell(cellPoint);

			var prefab = Resources.Load<GameObject>("M3W/UnitTypes/" + unitData.unitType);

			// Units of the left player face +90 degrees around Y, all others -90.
			var go = (GameObject)GameObject.Instantiate(prefab, cell.transform.position, unitData.playerId == M3Utils.leftPlayerId ? Quaternion.Euler(0.0f, 90.0f, 0.0f) : Quaternion.Euler(0.0f, -90.0f, 0.0f));
			go.name = unitData.unitType + " " + cellPoint.x + " " + cellPoint.z;
			go.transform.SetParent(transform, false);

			var unitView = go.AddComponent<UnitView>();
			unitView.Init(unitData, cellPoint, (M3W.GameVisualization)gameVisualization);
			return unitView;
		}

		public override void SetDefaultHighlightMode()
		{
			// With no local player the id is 0, and every cell gets a fully transparent color.
			var playerId = gameVisualization.appPlayerController.player != null ? gameVisualization.appPlayerController.player.id : 0;

			foreach (var cell in cells)
			{
				var unit = (UnitView)GetElementOnCell(cell.pos);
				if (unit == null || playerId == 0)
				{
					cell.SetColor(new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
				else if (unit.playerId == playerId)
				{
					// Own units get a half-transparent white cell, enemy units a half-transparent
					// black one.
					cell.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.5f));
				}
				else
				{
					cell.SetColor(new Color(0.0f, 0.0f, 0.0f, 0.5f));
				}
			}
		}

		public override bool ElementCanMove(GameVis.Common.ElementView elementView)
		{
			var unitView = (UnitView)elementView;
			
			// Only a started stun blocks movement; a stun that has not started yet does not.
			if (unitView.effects.Any(ef => { return ef.started && ef.type.id == "UnitStun"; }))
			{
				return false;
			}

			return true;
		}

		public GameVis.Common.TowerView GetTowerUnderMouse()
		{
			RaycastHit hit;
			GameObject hitGO;
			// The mask 1 << 11 limits the raycast to layer 11; the tower is looked up on the hit
			// object or its parents.
			if (Cast(out hit, out hitGO, 1 << 11))
			{
				return hitGO.GetComponentInParent<GameVis.Common.TowerView>();
			}
			return null;
		}
	}
}
