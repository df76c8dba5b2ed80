/*
 * Holds the health text shown beside a tower; Initialize finds the "Health" child, and the tower
 * view sets its text and visibility.
 */
using ClientFramework.UI;
using UnityEngine.UI;

namespace GameVis.M3W.UI {
    public class TowerHud : UIElement {
        public Text health { get; private set; }

        protected override bool Initialize() {
            if (!base.Initialize()) {
                return false;
            }

            health = rectTransform.Find("Health").GetComponent<Text>();

            return true;
        }

        public override void Dispose() {
            if (isDisposed) return;

            health = null;

            base.Dispose();
        }
    }
}
