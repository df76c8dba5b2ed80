/*
 * Shows a player's name and score. Init must call Initialize first, because that is where the
 * "Name" and "Score" texts are found; the values are written once here and not refreshed.
 */
using ClientFramework;
using ClientFramework.UI;
using Games.M3W.Data;
using UnityEngine;
using UnityEngine.UI;

namespace GameVis.M3W.UI {
	public class PlayerHud : UIElement {
		public Text nameText;
		public Text scoreText;

		public void Init(PlayerData playerData) {
			Initialize();
			nameText.text = playerData.userName;
			scoreText.text = playerData.score.ToString();
		}

		protected override bool Initialize() {
			if (!base.Initialize()) {
				return false;
			}

            _dontDestroyOnDispose = true;

			nameText = rectTransform.Find("Name").GetComponent<Text>();
			scoreText = rectTransform.Find("Score").GetComponent<Text>();

			return true;
		}

        public override void Dispose() {
            if (isDisposed) return;

            nameText = null;
            scoreText = null;

            base.Dispose();
        }
	}
}
