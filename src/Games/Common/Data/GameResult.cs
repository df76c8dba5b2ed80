/*
 * Serialisable game outcome: the winner's player id and why the game ended, with a copy and
 * readable text.
 */
using Framework.GameCore.Data;
using Framework.Photon;
using ProtoBuf;

namespace Games.Common.Data {
	[ProtoContract]
	public class GameResult : GameResultBase {
		/// <summary>
		/// The numeric values are what gets serialised, so they must not be renumbered.
		/// </summary>
		public enum EndReason {
			Unknown = 0,
			Domination = 1,
			PlayerSurrended = 2,
			PlayerAfk = 3,
		}

		[ProtoMember(1)]
		public int winnerPlayerId;
		[ProtoMember(2)]
		public EndReason reason;

		public override GameResultBase MakeClone() {
			var clone = new GameResult();
			clone.winnerPlayerId = winnerPlayerId;
			clone.reason = reason;
			return clone;
		}

		public override string ToString() {
			// E.g. winner 2 by surrender prints "[GameResult winner=2 reason=PlayerSurrended]".
			return "[GameResult winner="+winnerPlayerId+" reason="+reason+"]";
		}
	}
}
