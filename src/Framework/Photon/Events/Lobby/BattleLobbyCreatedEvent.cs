/*
 * Protobuf event giving the id of a newly created battle lobby room, coded BattleCreated; clones
 * copy the base fields through the base override, then the room id.
 */
using ProtoBuf;

namespace Framework.Photon.Events.Lobby
{
	[ProtoContract]
	public class BattleLobbyCreatedEvent : ProtoEvent
	{
		[ProtoMember(1)]
		public string lobbyRoomId;

		public BattleLobbyCreatedEvent()
		{
			eventType = (int)LobbyEventCode.BattleCreated;
		}

		public override ProtoEvent MakeClone()
		{
			var clone = new BattleLobbyCreatedEvent();
			CopyParameters(clone);
			return clone;
		}

		protected override void CopyParameters(ProtoEvent targetEvent)
		{
			base.CopyParameters(targetEvent);
			var target = (BattleLobbyCreatedEvent)targetEvent;
			target.lobbyRoomId = lobbyRoomId;
		}
	}
}
