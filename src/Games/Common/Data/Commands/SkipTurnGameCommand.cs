/*
 * Serialisable command to skip a turn; it has no fields of its own, so cloning copies only what
 * the base class holds.
 */
using Framework.GameCore.Data;
using Framework.Photon;
using ProtoBuf;

namespace Games.Common.Data.Commands {
	[ProtoContract]
	public class SkipTurnGameCommand : GameCommandBase {
		public override byte type { get { return (byte)GameCommandType.SkipTurn; } }

		public override ProtoOperationRequest MakeClone() {
			var clone = new SkipTurnGameCommand();
			CopyParameters(clone);
			return clone;
		}

		/// <summary>
		/// Adds nothing beyond the base copy.
		/// </summary>
		protected override void CopyParameters(ProtoOperationRequest targetEvent) {
			base.CopyParameters(targetEvent);
		}
	}
}
