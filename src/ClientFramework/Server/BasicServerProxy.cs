/*
 * Transport-independent base for a server connection: it tracks the connected and authenticated
 * state and matches outgoing requests to their responses. AddServerOperation gives each request a
 * unique nonzero id and hands it to the subclass's SendProtoOperationRequest. The subclass passes
 * replies back to ProcessProtoOperationResponse, which completes the matching operation and
 * removes it. SetConnectionState raises the connection events and, when auto authentication is on,
 * sends an auth request whose outcome goes to SetAuthenticationResult. Server events are cloned
 * onto eventMessenger.
 */
using System.Collections.Generic;
using Framework.Common;
using Framework.Photon;
using Framework.Photon.Events.Common;
using Framework.Photon.Requests;
using Framework.Photon.Responses;
using ClientFramework.App;

namespace ClientFramework.Server
{

	public abstract class BasicServerProxy : BasePumpBehaviour
	{
		public EventMessenger eventMessenger { get; private set; }

		//parameters
		protected bool _autoAuthentication = true;

		public bool isReady {
			get { return isConnected && isAuthenticated; }
		}

		public bool isConnected {
			get;
			private set;
		}

		public bool isAuthenticated {
			get;
			private set;
		}

		/// <summary>
		/// Set on each successful authentication to local DateTime.Now ticks minus the server's
		/// timeStamp, so adding a server timestamp to it gives the local equivalent.
		/// </summary>
		public long serverTimeOffset {
			get;
			set;
		}

		/// <summary>
		/// Operations sent but not yet answered; Dispose empties the list.
		/// </summary>
		protected List<ServerOperation> _operationList = new List<ServerOperation> ();

		#region Init

		protected override void Awake ()
		{
			base.Awake ();
			Initialize ();
		}

		protected override bool Initialize ()
		{
			if (!base.Initialize ())
				return false;

			eventMessenger = new EventMessenger ();
			return true;
		}

		#endregion //init

		#region Connect

		/// <summary>
		/// This base version only records the flag and marks itself connected at once, which raises
		/// ConnectionEstablished and may start authentication.
		/// </summary>
		public virtual void Connect (string url, string serverAppId, bool authenticate = true)
		{
			_autoAuthentication = authenticate;

			SetConnectionState (true);
		}

		/// <summary>
		/// Only a connected proxy raises ConnectionError here, so calling Disconnect twice raises
		/// it once.
		/// </summary>
		public virtual void Disconnect ()
		{
			if (isConnected) {
				SetConnectionState (false);
			}
		}

		#endregion Connect

		#region Server Operations

		/// <summary>
		/// Random.Next never returns a negative value, so redrawing on 0 or on an id already
		/// pending yields a unique positive id; ProcessProtoOperationResponse only looks up
		/// positive ids.
		/// </summary>
		public void AddServerOperation (ServerOperation operation)
		{
			DebugUtils.Log (DebugType.Temp, "AddServerOperation " + operation);

			_operationList.Add (operation);

			int newRequestId = RandomUtils.SharedRandom.Next ();
			while (newRequestId == 0 || FindOperation (newRequestId) != null) {
				newRequestId = RandomUtils.SharedRandom.Next ();
			}

			var protoRequest = operation.StartOperation (newRequestId);

			SendProtoOperationRequest (protoRequest);
		}

		protected abstract void SendProtoOperationRequest (ProtoOperationRequest protoOpRequest);

		/// <summary>
		/// Linear scan that returns the first pending operation with that id, or null.
		/// </summary>
		protected ServerOperation FindOperation (int requestId)
		{
			int c = _operationList.Count;
			for (int i = 0; i < c; i++) {
				var op = _operationList [i];
				if (op.requestId == requestId)
					return op;
			}

			return null;
		}

		#endregion Server Operations

		#region Events

		/// <summary>
		/// A positive id that matches a pending operation takes it out of the list before its
		/// callback runs, then disposes it. An id of 0 or an unmatched id goes to
		/// OnProtoOperationResponse.
		/// </summary>
		protected void ProcessProtoOperationResponse (ProtoOperationResponse protoOpResponse)
		{
			DebugUtils.Log (DebugType.Temp, "ProcessProtoOperationResponse " + protoOpResponse);

			ServerOperation serverOperation = null;
			if (protoOpResponse.requestId > 0) {
				serverOperation = FindOperation (protoOpResponse.requestId);
			}

			if (serverOperation != null) {
				_operationList.Remove (serverOperation);
				serverOperation.HandleResponse (protoOpResponse);
				serverOperation.Dispose ();
			} else {
				OnProtoOperationResponse (protoOpResponse);
			}
		}

		/// <summary>
		/// Each server event is raised again as a clone, and listeners such as LobbyMediator pick
		/// it up by event code.
		/// </summary>
		public void OnProtoEvent (ProtoEvent protoEvent)
		{
			DebugUtils.LogWarning (DebugType.Net, "OnProtoEvent: " + protoEvent);

			eventMessenger.Raise (protoEvent.MakeClone ());
		}

		#endregion Events

		#region Authentication

		public virtual void OnProtoOperationResponse (ProtoOperationResponse protoOpResponse)
		{
			DebugUtils.LogWarning (DebugType.Net, "Response not handled: " + protoOpResponse);
		}

		/// <summary>
		/// On disconnect, authentication is cleared and ConnectionError is raised. On connect,
		/// ConnectionEstablished is raised, and an auth request built from a clone of the app
		/// user's auth data is queued if the proxy is not yet authenticated and auto authentication
		/// is on.
		/// </summary>
		protected virtual void SetConnectionState (bool connected)
		{
			isConnected = connected;
			if (!isConnected) {
				isAuthenticated = false;
				eventMessenger.Raise (new SimpleEvent ((int)ConnectionEventType.ConnectionError));
				return;
			}

			eventMessenger.Raise (new SimpleEvent ((int)ConnectionEventType.ConnectionEstablished));

			if (!isAuthenticated && _autoAuthentication) {

				AuthOpRequest request = new AuthOpRequest () {
					authData = ClientApplication.instance.appUser.GetAuthData ().MakeClone (),
				};

				var operation = new ServerOperation (request, op => {
					if (op.success) {
						AuthOpResponse response = op.response as AuthOpResponse;

						serverTimeOffset = System.DateTime.Now.Ticks - response.timeStamp;
					}

					// Runs on both outcomes, so a failed auth logs an error and leaves
					// isAuthenticated false.
					SetAuthenticationResult (op.success);
				});

				AddServerOperation (operation);
			}
		}

		/// <summary>
		/// Only success raises ConnectionAuthenticated; a failure raises nothing, so a pending
		/// LobbyMediator Connect callback is settled only by a later ConnectionError.
		/// </summary>
		public void SetAuthenticationResult (bool isAuthenticated)
		{
			if (!isAuthenticated) {
				DebugUtils.LogError ("Auth error");
			}

			this.isAuthenticated = isAuthenticated;

			if (isAuthenticated)
				eventMessenger.Raise (new SimpleEvent ((int)ConnectionEventType.ConnectionAuthenticated));

			DebugUtils.Log (DebugType.Temp, "OnAuthenticationResult isAuthenticated=" + isAuthenticated + " isConnected=" + isConnected);
		}

		#endregion //auth

		#region Destroy

		/// <summary>
		/// Pending operations are disposed without a response, so their callbacks never run.
		/// </summary>
		public override void Dispose ()
		{
			if (isDisposed)
				return;

			foreach (var op in _operationList)
				op.Dispose ();
			_operationList.Clear ();

			if (eventMessenger != null) {
				eventMessenger.Dispose ();
				eventMessenger = null;
			}

			base.Dispose ();
		}

		#endregion
	}

}
