/*
 * Player controller for this game mode that attaches a controls panel to the battle screen's
 * PlayerControls child and turns a surrender click into a surrender command for its own player.
 */
using Framework.GameCore.Data;
using Games.Common.Data.Commands;
using GameVis.Common.PlayerControls;
using UnityEngine;

namespace GameVis.M3F {
	public class AppPlayerController : M3AppPlayerController {
		private PlayerControlsPanel _controlsPanel;

		protected override bool Initialize() {
			if( !base.Initialize() ) {
				return false;
			}
			
			var panelGO = gameVisualization.battleScreen.rectTransform.Find("PlayerControls").gameObject;
			_controlsPanel = panelGO.AddComponent<PlayerControlsPanel>();
			_controlsPanel.Init(this);
			
			return true;
		}

		public void OnSurrenderButtonClick() {
			// Clicks are dropped while the component is inactive or disabled, so no command is
			// sent then.
			if( !isActiveAndEnabled ) {
				return;
			}
			
			SurrenderGameCommand command = new SurrenderGameCommand {
				playerId = player.id
			};

			gameVisualization.SendPlayerTurn(command);
		}

		public override void Dispose() {
			if( isDisposed ) {
				return;
			}

			if( _controlsPanel != null ) {
				_controlsPanel.Dispose();
				_controlsPanel = null;
			}

			base.Dispose();
		}
	}
}
