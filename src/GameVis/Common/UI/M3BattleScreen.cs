/*
 * Battle screen HUD that, once the base element has initialized, looks up its round number label,
 * state label, turn timer object, timer progress bar and timer label by child path under its rect
 * transform.
 */
using UnityEngine.UI;

namespace GameVis.Common.UI {
	public class M3BattleScreen : ClientFramework.UI.Screens.ScreenUIElement {
		public Text roundNumText;
		public Text stateText;
		public UnityEngine.GameObject playerTurnTimerGO;
		public Image playerTurnTimeProgressBar;
		public Text timerText;

		protected override bool Initialize() {
			if( !base.Initialize() ) {
				return false;
			}
			
			// Each path must exist; Find returns null for a missing child and the GetComponent
			// call then throws.
			roundNumText = rectTransform.Find("RoundNum").GetComponent<Text>();
			stateText = rectTransform.Find("State").GetComponent<Text>();
			playerTurnTimerGO = rectTransform.Find("Timer").gameObject;
			playerTurnTimeProgressBar = rectTransform.Find("Timer/ProgressBar").GetComponent<Image>();
			timerText = rectTransform.Find("Timer/Text").GetComponent<Text>();
			
			return true;
		}

		public override void Dispose() {
			if( isDisposed ) {
				return;
			}

			roundNumText = null;
			stateText = null;
			
			base.Dispose();
		}
	}
}
