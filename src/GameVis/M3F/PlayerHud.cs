/*
 * Player HUD that finds its name and score labels by child name and fills them from the player's
 * data.
 */
using ClientFramework.UI;
using Games.Common.Data;
using UnityEngine.UI;

namespace GameVis.M3F {
	public class PlayerHud : UIElement {
		public Text nameText;
		public Text scoreText;
		
		public void Init(M3PlayerData playerData) {
			// Initialize must run first so the label references exist before their text is set.
			Initialize();
			nameText.text = playerData.userName;
			scoreText.text = playerData.score.ToString();
		}

		protected override bool Initialize() {
			if( !base.Initialize() ) {
				return false;
			}
			
			_dontDestroyOnDispose = true;

			nameText = rectTransform.Find("Name").GetComponent<Text>();
			scoreText = rectTransform.Find("Score").GetComponent<Text>();
			
			return true;
		}

		public override void Dispose() {
			if( isDisposed ) {
				return;
			}

			nameText = null;
			scoreText = null;
			
			base.Dispose();
		}
	}
}
