/*
 * Controls panel that forwards surrender button clicks to the owning app player controller.
 */
using ClientFramework.UI;
using UnityEngine.UI;

namespace GameVis.M3F {
	public class PlayerControlsPanel : UIElement {
		private AppPlayerController _playerController;

		public Button surrenderButton { get; protected set; }

		/// <summary>
		/// The controller must be stored before Initialize hooks the button, since the click
		/// handler calls into it.
		/// </summary>
		public void Init(AppPlayerController playerController) {
			_playerController = playerController;
			Initialize();
		}

		protected override bool Initialize() {
			if( !base.Initialize() ) {
				return false;
			}
			
			_dontDestroyOnDispose = true;

			surrenderButton = rectTransform.Find("SurrenderButton").GetComponent<Button>();
			surrenderButton.onClick.AddListener(OnSurrenderButtonClick);
			return true;
		}

		private void OnSurrenderButtonClick() {
			_playerController.OnSurrenderButtonClick();
		}

		public override void Dispose() {
			if( isDisposed ) {
				return;
			}

			// Removes the same listener Initialize added, so the button no longer calls back after
			// disposal.
			if( surrenderButton != null ) {
				surrenderButton.onClick.RemoveListener(OnSurrenderButtonClick);
				surrenderButton = null;
			}
			
			_playerController = null;

			base.Dispose();
		}
	}
}
