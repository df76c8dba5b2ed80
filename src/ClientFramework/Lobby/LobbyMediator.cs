/*
 * Lobby-side front end over a ServerProxy that it creates as a child object. It listens to the
 * proxy's connection and room events and folds them into the lobbyInfoCollection and autoLobbyInfo
 * models. Room-state and battle-lobby-created events are then raised again, as clones, on the
 * mediator's own eventMessenger. Each public lobby operation builds a request and wraps it in a
 * ServerOperation whose callback updates the models. It then queues that operation on the proxy.
 * Connect stores a one-shot callback, which the first ConnectionError or ConnectionAuthenticated
 * event consumes; Dispose removes every listener that Initialize added.
 */
using System.Collections.Generic;
using ClientFramework.App;
using ClientFramework.Server;
using Framework.Common;
using Framework.Photon;
using Framework.Photon.Data;
using Framework.Photon.Data.Battle;
using Framework.Photon.Data.Users;
using Framework.Photon.Events.Common;
using Framework.Photon.Events.Lobby;
using Framework.Photon.Requests;
using Framework.Photon.Responses;
using UnityEngine;

namespace ClientFramework.Lobby
{
	public class LobbyMediator : BasePumpBehaviour
	{
		/// <summary>
		/// Created in Initialize on a child GameObject named "Server", and set to null by Dispose.
		/// </summary>
		private ClientFramework.Server.ServerProxy _server;
		/// <summary>
		/// One-shot result handler for the pending Connect; it is cleared before it is invoked, so
		/// only the first connection outcome reaches it.
		/// </summary>
		private System.Action<bool> _connectionCallback;

		public LobbyInfoCollection lobbyInfoCollection;
		public AutoLobbyInfo autoLobbyInfo;
		public EventMessenger eventMessenger;

		#region Init 

		/// <summary>
		/// Awake runs Initialize, so the models and the proxy exist as soon as the component is
		/// added.
		/// </summary>
		protected override void Awake ()
		{
			base.Awake ();
			Initialize ();
		}

		/// <summary>
		/// When base.Initialize returns false, nothing is created and false is passed on.
		/// </summary>
		protected override bool Initialize ()
		{
			if (!base.Initialize ())
				return false;

			eventMessenger = new EventMessenger ();
			lobbyInfoCollection = new LobbyInfoCollection ();
			autoLobbyInfo = new AutoLobbyInfo ();

			// The proxy gets its own GameObject under this transform; its Update services the
			// Photon peer.
			GameObject serverObject = new GameObject ("Server");
			serverObject.transform.SetParent (transform);
			_server = serverObject.AddComponent<ClientFramework.Server.ServerProxy> ();
			// These two events feed the one-shot Connect callback.
			_server.eventMessenger.AddListener ((int)ConnectionEventType.ConnectionError, OnConnectionError);
			_server.eventMessenger.AddListener ((int)ConnectionEventType.ConnectionAuthenticated, OnConnectionAuthenticated);

			//setup event handlers
			_server.eventMessenger.AddListener ((int)CommonEventCode.MemberAdded, OnRoomMemberAdded);
			_server.eventMessenger.AddListener ((int)CommonEventCode.MemberRemoved, OnRoomMemberRemoved);
			_server.eventMessenger.AddListener ((int)CommonEventCode.MemberDataChanged, OnRoomMemberDataChanged);
			_server.eventMessenger.AddListener ((int)CommonEventCode.RoomStateChanged, OnRoomStateChanged);


			// Battle creation only touches eventMessenger; it does not touch lobbyInfoCollection.
			_server.eventMessenger.AddListener ((int)LobbyEventType.BattleLobbyCreated, OnBattleLobbyCreated);

			return true;
		}

		/// <summary>
		/// True only when the proxy exists and is both connected and authenticated.
		/// </summary>
		public bool isReady {
			get { return _server != null && _server.isReady; }
		}

		/// <summary>
		/// Maps proxy state to a short label: "n/a" with no proxy, "offline" when disconnected,
		/// "not auth" when connected but not authenticated, and otherwise "online".
		/// </summary>
		public string GetStateString ()
		{
			if (_server != null) {
				if (_server.isConnected) {
					if (_server.isAuthenticated) {
						return "online";
					} else {
						return "not auth";	
					}
				} else {
					return "offline";
				}
			} else {
				return "n/a";
			}
		}


		#endregion //init

		#region Events

		/// <summary>
		/// The event code this handler is registered under makes e a RoomMemberAddedEvent; new
		/// members and changed members go through the same upsert.
		/// </summary>
		private void OnRoomMemberAdded (IEvent e)
		{
			RoomMemberAddedEvent evt = e as RoomMemberAddedEvent;
			lobbyInfoCollection.AddOrUpdateLobbyMember (evt.roomId, evt.memberData);
		}

		/// <summary>
		/// Removals from the auto lobby room never reach lobbyInfoCollection. There only the local
		/// user's own removal matters: it clears currentlyInRoom, so JoinAutoLobbyRoom can be
		/// called again. For any other room, the user is dropped from the collection.
		/// </summary>
		private void OnRoomMemberRemoved (IEvent e)
		{
			RoomMemberRemovedEvent evt = e as RoomMemberRemovedEvent;
			if (evt.roomId == autoLobbyInfo.id) {
				if (evt.userId == ClientApplication.instance.appUser.userId) {
					autoLobbyInfo.currentlyInRoom = false;
				}
				return;
			}

			lobbyInfoCollection.RemoveUserFromLobby (evt.roomId, evt.userId);
		}

		private void OnRoomMemberDataChanged (IEvent e)
		{
			RoomMemberDataChangedEvent evt = e as RoomMemberDataChangedEvent;
			lobbyInfoCollection.AddOrUpdateLobbyMember (evt.roomId, evt.memberData);
		}

		/// <summary>
		/// The stored state is updated before the clone is raised, so listeners on the mediator's
		/// messenger already see the new state in lobbyInfoCollection.
		/// </summary>
		private void OnRoomStateChanged (IEvent e)
		{
			RoomStateChangedEvent evt = e as RoomStateChangedEvent;
			lobbyInfoCollection.UpdateRoomState (evt.roomId, evt.roomState);

			eventMessenger.Raise (evt.MakeClone ());
		}

		private void OnBattleLobbyCreated (IEvent e)
		{
			BattleLobbyCreatedEvent evt = e as BattleLobbyCreatedEvent;

			eventMessenger.Raise (evt.MakeClone ());
		}

		#endregion

		#region Server ops

		/// <summary>
		/// The old connection is dropped before the new callback is stored. If the proxy was
		/// connected, that Disconnect raises ConnectionError, so a previous pending callback
		/// receives false before it is replaced. Authentication defaults to on.
		/// </summary>
		public void Connect (string url, string serverAppId, System.Action<bool> callback = null)
		{
			_server.Disconnect ();

			_connectionCallback = callback;
			//Инициируем соединение с сервером
			_server.Connect (url, serverAppId);
		}

		/// <summary>
		/// Copying and clearing the field before the call makes the callback one-shot, and lets it
		/// call Connect again without its new callback being wiped afterwards.
		/// </summary>
		void OnConnectionError (IEvent @event)
		{
			if (_connectionCallback != null) {
				var callbackCopy = _connectionCallback;
				_connectionCallback = null;
				callbackCopy (false);             
			}
		}

		void OnConnectionAuthenticated (IEvent @event)
		{
			if (_connectionCallback != null) {
				var callbackCopy = _connectionCallback;
				_connectionCallback = null;
				callbackCopy (true);             
			}
		}

		/// <summary>
		/// The callback may be null. It gets false when the operation fails or the response has
		/// another type, and true only after the collection has been synced.
		/// </summary>
		public void GetCurrentBattles (System.Action<bool> callback)
		{
			GetCurrentBattlesOpRequest request = new GetCurrentBattlesOpRequest ();

			var operation = new ClientFramework.Server.ServerOperation (request, op => {
				if (!op.success) {
					if (callback != null)
						callback (false);
					return;
				}

				var response = op.response as GetCurrentBattlesOpResponse;
				if (response == null) {
					if (callback != null)
						callback (false);
					return;
				}

				OnGetCurrentBattlesResponse (response);
				if (callback != null)
					callback (true);
			});

			_server.AddServerOperation (operation);
		}

		/// <summary>
		/// Syncs the collection to the server snapshot. Each battle in battleLobbyDict is upserted
		/// together with the local user's membership for that room, when userLobbyMemberDict has
		/// one. Then every stored key missing from the response is removed. Example: stored A and B
		/// with response A and C leaves A updated and C added, and removes B. A null
		/// battleLobbyDict removes every stored battle.
		/// </summary>
		void OnGetCurrentBattlesResponse (GetCurrentBattlesOpResponse response)
		{
			DebugUtils.Log (DebugType.Net, "GetCurrentBattlesOperation.ApplyOperationResponse " + response);

			List<string> removedLobbyIds = new List<string> ();

			if (response.battleLobbyDict != null) {

				foreach (string roomIdStr in response.battleLobbyDict.Keys) {
					var battleLobbyData = response.battleLobbyDict [roomIdStr];

					RoomMemberData lobbyMemberData = null;
					if (response.userLobbyMemberDict != null) {
						if (response.userLobbyMemberDict.ContainsKey (roomIdStr))
							lobbyMemberData = response.userLobbyMemberDict [roomIdStr];
					}

					lobbyInfoCollection.UpdateShortBattleLobbyData (battleLobbyData, lobbyMemberData);
				}

			}

			//find removed records
			foreach (string roomIdStr in lobbyInfoCollection.GetKeys ()) {
				// Ids are gathered during the walk over GetKeys and removed in one batch after it.
				if (response.battleLobbyDict == null || !response.battleLobbyDict.ContainsKey (roomIdStr)) {
					removedLobbyIds.Add (roomIdStr);
				}
			}
			if (removedLobbyIds.Count > 0) {
				lobbyInfoCollection.RemoveBattles (removedLobbyIds);
			}
		}

		#endregion //Server ops


		#region Lobby ops

		/// <summary>
		/// Answers false at once when the local flag says the user is already in the auto lobby.
		/// Otherwise it records the game type and a description clone before sending, and sets
		/// currentlyInRoom only when the server reports success.
		/// </summary>
		public void JoinAutoLobbyRoom (string gameType, PlayerDescriptionBase playerDescription, System.Action<bool> callback)
		{
			if (autoLobbyInfo.currentlyInRoom) {
				Debug.LogWarning ("JoinAutoLobbyRoom failed. Already in room");
				callback (false);
				return;
			}

			autoLobbyInfo.gameType = gameType;
			autoLobbyInfo.playerDescription = playerDescription.MakeClone ();

			JoinAutoLobbyRoomOpRequest request = new JoinAutoLobbyRoomOpRequest () { 
				roomId = "AutoLobby",
				gameType = gameType,
				playerDescription = playerDescription
			};

			var operation = new ClientFramework.Server.ServerOperation (request, op => {
				if (!op.success) {
					callback (false);
					return;
				}

				autoLobbyInfo.currentlyInRoom = true;
				callback (true);
			});

			_server.AddServerOperation (operation);
		}

		/// <summary>
		/// The callback gets null on failure; otherwise it gets the BattleLobbyInfo that
		/// UpdateFullBattleLobbyData returns for the created battle.
		/// </summary>
		public void CreatePveBattle (string gameType, BattleDescriptionBase battleDescription, System.Action<BattleLobbyInfo> callback)
		{
			CreatePveBattleOpRequest request = new CreatePveBattleOpRequest () { 
				gameType = gameType,			
				battleDescription = battleDescription,
			};


			var operation = new ClientFramework.Server.ServerOperation (request, op => {
				if (!op.success) {
					callback (null);
					return;
				}

				CreatePveBattleOpResponse response = op.response as CreatePveBattleOpResponse;
				BattleLobbyData battleLobbyData = response.battleLobbyData;

				BattleLobbyInfo battleLobbyInfo = lobbyInfoCollection.UpdateFullBattleLobbyData (battleLobbyData);

				callback (battleLobbyInfo);
			});

			_server.AddServerOperation (operation);
		}


		/// <summary>
		/// A successful reply without a JoinLobbyRoomOpResponse or without battleLobbyData is
		/// logged and still reports true; only a full reply updates the collection.
		/// </summary>
		public void JoinRoom (string roomId, System.Action<bool> callback)
		{		
			JoinRoomOpRequest request = new JoinRoomOpRequest () { 
				roomId = roomId,
			};


			var operation = new ClientFramework.Server.ServerOperation (request, op => {
				if (!op.success) {
					if (callback != null)
						callback (false);
					return;
				}

				JoinLobbyRoomOpResponse response = op.response as JoinLobbyRoomOpResponse;

				if (response == null || response.battleLobbyData == null) {
					Debug.LogWarning (response);
					if (callback != null)
						callback (true);
					return;
				}

				lobbyInfoCollection.UpdateFullBattleLobbyData (response.battleLobbyData);

				if (callback != null)
					callback (true);
			});


			_server.AddServerOperation (operation);
		}

		public void LeaveRoom (string roomId, System.Action<bool> callback = null)
		{
			LeaveRoomOpRequest request = new LeaveRoomOpRequest () { 
				roomId = roomId,
			};

			// The auto lobby flag is cleared before the server answers, so it stays cleared even
			// if the leave request fails.
			if (roomId == autoLobbyInfo.id) {
				autoLobbyInfo.currentlyInRoom = false;
			}

			var operation = new ClientFramework.Server.ServerOperation (request, delegate(ClientFramework.Server.ServerOperation op) {
				if (!op.success) {
					if (callback != null)
						callback (false);
					return;
				}

				LeaveRoomOpResponse response = op.response as LeaveRoomOpResponse;

				if (response == null || response.memberData == null) {
					Debug.LogWarning (response);
					if (callback != null)
						callback (true);
					return;
				}

				// The room and user to drop come from the server's memberData, not from the roomId
				// argument.
				lobbyInfoCollection.RemoveUserFromLobby (response.memberData.roomId, response.memberData.userId);

				if (callback != null)
					callback (true);
			});

			_server.AddServerOperation (operation);
		}

		#endregion Lobby ops



		#region Destroy
		/// <summary>
		/// Returns at once if already disposed. Otherwise it removes the seven listeners Initialize
		/// added, before disposing the proxy and this messenger.
		/// </summary>
		public override void Dispose ()
		{
			if (isDisposed)
				return;

			//remove event handlers
			_server.eventMessenger.RemoveListener ((int)ConnectionEventType.ConnectionError, OnConnectionError);
			_server.eventMessenger.RemoveListener ((int)ConnectionEventType.ConnectionAuthenticated, OnConnectionAuthenticated);

			_server.eventMessenger.RemoveListener ((int)CommonEventCode.MemberAdded, OnRoomMemberAdded);
			_server.eventMessenger.RemoveListener ((int)CommonEventCode.MemberRemoved, OnRoomMemberRemoved);
			_server.eventMessenger.RemoveListener ((int)CommonEventCode.MemberDataChanged, OnRoomMemberDataChanged);
			_server.eventMessenger.RemoveListener ((int)CommonEventCode.RoomStateChanged, OnRoomStateChanged);

			_server.eventMessenger.RemoveListener ((int)LobbyEventType.BattleLobbyCreated, OnBattleLobbyCreated);

			_server.Dispose ();
			_server = null;

			eventMessenger.Dispose ();
			eventMessenger = null;

			base.Dispose ();
		}
		#endregion

	}
}
