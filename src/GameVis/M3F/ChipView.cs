/*
 * Chip element view whose color comes from its assigned chip type.
 */
using Games.M3F.Data.Static;
using GameVis.Common;

namespace GameVis.M3F {
	public class ChipView : ElementView {
		public ChipType chipType;

		public override Games.Common.Data.ElementColor GetColor() {
			return chipType.color;
		}
	}
}
