/*
 * Serialisable command to surrender; it has no fields of its own, so cloning copies only what the
 * base class holds.
 */
using Framework.GameCore.Data;
using Framework.Photon;
using ProtoBuf;

namespace Games.Common.Data.Commands {
	[ProtoContract]
	public class SurrenderGameCommand : GameCommandBase {
		public override byte type { get { return (byte)GameCommandType.Surrender; } }

		public override ProtoOperationRequest MakeClone() {
			var clone = new SurrenderGameCommand();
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
