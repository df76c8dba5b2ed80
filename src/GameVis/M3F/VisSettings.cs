/*
 * Settings for this mode: a camera 120 units up, tilted 80 degrees down, field of view 10, plus
 * its prefab paths.
 */
using UnityEngine;

namespace GameVis.M3F {
	public class VisSettings : GameVis.Common.M3VisSettings {
		public Vector3 cameraPosition = new Vector3(0f, 120f, -20f);
		public Quaternion cameraRotation = Quaternion.Euler(80f, 0f, 0f);
		public float cameraFov = 10f;

		public VisSettings() {
			battleScreenPrefabPath = "M3F/UI/BattleScreen";
			cellPrefabPath = "M3F/Cell";
		}
	}
}
