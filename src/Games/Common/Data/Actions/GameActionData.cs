/*
 * Base for serialisable board actions, carrying the acting player's id and a type byte.
 */
using ProtoBuf;

namespace Games.Common.Data.Actions {
	/// <summary>
	/// 1001 to 1004 tag each subclass on the wire; renumbering breaks reading older data.
	/// </summary>
	[ProtoContract, ProtoInclude(1001, typeof(FillActionData)), ProtoInclude(1002, typeof(MatchActionData)), 
    	ProtoInclude(1003, typeof(ShiftActionData)),ProtoInclude(1004, typeof(SwapActionData))]
	public abstract class GameActionData {
		[ProtoMember(1)]
		public int playerId;
		public abstract byte type { get; }

		public abstract GameActionData MakeClone();

		/// <summary>
		/// Copies only playerId.
		/// </summary>
		protected virtual void CopyParametersTo(GameActionData target) {
			target.playerId = playerId;
		}
	}
}
