/*
 * Shows a player's mana as a number and a fill bar; Initialize finds the "Amount" text and
 * "ProgressBar" image, and SetMana updates both.
 */
using ClientFramework.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GameVis.M3W.UI {
	public class ManaPanel : UIElement {
		public Text amountText;
		public Image progressBar;

		public void Init() {
			Initialize();
		}

		protected override bool Initialize() {
			if (!base.Initialize()) {
				return false;
			}

			amountText = rectTransform.Find("Amount").GetComponent<Text>();
			progressBar = rectTransform.Find("ProgressBar").GetComponent<Image>();

			return true;
		}

		public void SetMana(int mana, int maxMana) {
			amountText.text = mana.ToString();
			// Fill is mana over maxMana, e.g. 3 of 10 gives 0.3; a maxMana of zero or less gives 0
			// instead of dividing by zero.
			progressBar.fillAmount = maxMana > 0 ? mana*1f/maxMana : 0;
		}

		public override void Dispose() {
			if (isDisposed) return;

			amountText = null;
			progressBar = null;

			base.Dispose();
		}

	}
}
