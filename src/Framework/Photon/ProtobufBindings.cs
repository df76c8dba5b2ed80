/*
 * Registers with protobuf-net's default model which subclasses stand behind the base request,
 * response, event and user-login types. A message serialized through a base type then carries its
 * concrete subclass and reads back as that subclass. Each registration pairs a subtype number with
 * a class, and both ends must register the same pairs.
 */
using Framework.GameCore.Data;
using Framework.Photon.Data.Users;
using Framework.Photon.Events.Common;
using Framework.Photon.Events.Lobby;
using Framework.Photon.Requests;
using Framework.Photon.Requests.DB;
using Framework.Photon.Responses;
using Framework.Photon.Responses.DB;
using ProtoBuf.Meta;

namespace Framework.Photon
{
	/// <summary>
	/// ProtobufBindings - register the serializable subclasses of the framework message classes
	/// </summary>
	public static class ProtobufBindings
	{
		/// <summary>
		/// Must run before any of these messages is serialized or deserialized through its base
		/// type.
		/// </summary>
		public static void Bind()
		{
			//requests
			RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(101, typeof(GameCommandBase));
			// Subtype numbers must be unique within each base type and must not reuse that base's
			// own ProtoMember numbers (1 to 5 across these bases); starting at 101 keeps them
			// apart. The same numbers can repeat under another base, because each base has its own
			// numbering.
			RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(102, typeof(AuthOpRequest));
			RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(103, typeof(JoinRoomOpRequest));
			RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(104, typeof(LeaveRoomOpRequest));
			RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(105, typeof(GetCurrentBattlesOpRequest));
			RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(106, typeof(JoinAutoLobbyRoomOpRequest));
			RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(107, typeof(CreatePveBattleOpRequest));
			RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(108, typeof(LoginOpRequest));
			RuntimeTypeModel.Default[typeof(ProtoOperationRequest)].AddSubType(109, typeof(GetUserDataOpRequest));

			//responses
			RuntimeTypeModel.Default[typeof(ProtoOperationResponse)].AddSubType(101, typeof(AuthOpResponse));
			// Changing a number or its class changes the wire format: data written with the old
			// pairing would read back as a different subclass or fail to read.
			RuntimeTypeModel.Default[typeof(ProtoOperationResponse)].AddSubType(102, typeof(LoginOpResponse));
			RuntimeTypeModel.Default[typeof(ProtoOperationResponse)].AddSubType(103, typeof(GetUserDataOpResponse));
			RuntimeTypeModel.Default[typeof(ProtoOperationResponse)].AddSubType(104, typeof(JoinRoomOpResponse));
			RuntimeTypeModel.Default[typeof(ProtoOperationResponse)].AddSubType(105, typeof(LeaveRoomOpResponse));
			RuntimeTypeModel.Default[typeof(ProtoOperationResponse)].AddSubType(106, typeof(GetCurrentBattlesOpResponse));
			RuntimeTypeModel.Default[typeof(ProtoOperationResponse)].AddSubType(107, typeof(CreatePveBattleOpResponse));
			RuntimeTypeModel.Default[typeof(ProtoOperationResponse)].AddSubType(108, typeof(JoinLobbyRoomOpResponse));
			RuntimeTypeModel.Default[typeof(ProtoOperationResponse)].AddSubType(109, typeof(GetBattleLobbyDataOpResponse));

			//events
			RuntimeTypeModel.Default[typeof(ProtoEvent)].AddSubType(101, typeof(GameEventBase));
			// Events follow the same rule: a number names one subclass of ProtoEvent, and the
			// user-login data below gets its own separate numbering.
			RuntimeTypeModel.Default[typeof(ProtoEvent)].AddSubType(102, typeof(RoomStateChangedEvent));
			RuntimeTypeModel.Default[typeof(ProtoEvent)].AddSubType(103, typeof(RoomMemberAddedEvent));
			RuntimeTypeModel.Default[typeof(ProtoEvent)].AddSubType(104, typeof(RoomMemberRemovedEvent));
			RuntimeTypeModel.Default[typeof(ProtoEvent)].AddSubType(105, typeof(RoomMemberDataChangedEvent));
			RuntimeTypeModel.Default[typeof(ProtoEvent)].AddSubType(106, typeof(BattleLobbyCreatedEvent));

			//users
			RuntimeTypeModel.Default[typeof(UserLoginData)].AddSubType(101, typeof(FBUserLoginData));
		}
	}
}
