/*
 * Player view that attaches a HUD to the battle screen child named after the player id, for
 * example Player1 for id 1, and keeps its score label in step with SetScore.
 */
using Games.Common.Data;
using GameVis.Common;
using UnityEngine;

namespace GameVis.M3F {
	public class PlayerView : M3PlayerView {
		public PlayerHud hud;

		public override void Init(M3PlayerData playerData, M3GameVisualization gameVisualization) {
			base.Init(playerData, gameVisualization);

			var playerGO = gameVisualization.battleScreen.rectTransform.Find("Player" + playerData.id).gameObject;
			hud = playerGO.AddComponent<PlayerHud>();
			hud.Init(playerData);
		}

		public override void SetScore(int newScore) {
			base.SetScore(newScore);
			if( hud != null ) {
				// Writes the stored score after the base call has updated it.
				hud.scoreText.text = score.ToString();
			}
		}

		public override void Dispose() {
			if( isDisposed ) {
				return;
			}

			if( hud != null ) {
				hud.Dispose();
				hud = null;
			}
			
			base.Dispose();
		}
	}
}
