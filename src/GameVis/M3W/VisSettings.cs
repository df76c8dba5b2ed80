/*
 * Visual settings for this game mode: a fixed camera plus the resource paths of the battle screen
 * and cells.
 */
using ClientFramework;
using GameVis.Common;
using GameVis.M3W.Effects;
using Games.Common.Data;
using Games.M3W.Data;
using UnityEngine;

namespace GameVis.M3W {
	public class VisSettings : M3VisSettings {
		public Vector3 cameraPosition = new Vector3(0, 36, -20);
		/// <summary>
		/// A 60 degree tilt about X, so from y 36 and z -20 the camera looks down toward the board.
		/// </summary>
		public Quaternion cameraRotation = Quaternion.Euler(60, 0, 0);
		public float cameraFov = 30f;

		public VisSettings() {
			// Inherited paths set per instance, pointing at this mode's prefabs.
			battleScreenPrefabPath = "M3W/UI/BattleScreen";
			cellPrefabPath = "M3W/Cell";
		}
	}
}
