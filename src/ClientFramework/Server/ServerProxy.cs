/*
 * Photon implementation of the server proxy: it owns a TCP PhotonPeer and sends each request as
 * protobuf bytes inside a single custom operation. Update calls Service on the peer, and Photon
 * dispatches the listener callbacks from inside that call. OnStatusChanged turns connect and
 * disconnect statuses into SetConnectionState calls, and records a readable reason for failure
 * statuses. Responses and events are deserialized from the ProtoData parameter and passed to
 * ProcessProtoOperationResponse or OnProtoEvent. Anything with another code, or that fails to
 * parse, is logged and dropped.
 */
using System;
using System.Collections.Generic;
using Framework.Common;
using UnityEngine;
using Framework.Photon;
using Framework.Photon.Requests;

namespace ClientFramework.Server
{
	public class ServerProxy : BasicServerProxy, ExitGames.Client.Photon.IPhotonPeerListener
	{
		string _serverUrl;
		string _serverApplicationId;

		/// <summary>
		/// Null while disconnected; replaced on every Connect.
		/// </summary>
		ExitGames.Client.Photon.PhotonPeer _peer;

		/// <summary>
		/// Text for the last failure status; it is never reset, so it keeps its value across
		/// reconnects.
		/// </summary>
		string _offlineReason = String.Empty;

		public ServerProxy ()
		{
		}

		public  string offlineReason {
			get { return _offlineReason; }
		}

		#region Init

		/// <summary>
		/// Without this call the peer neither sends queued data nor dispatches OnStatusChanged,
		/// OnEvent or OnOperationResponse.
		/// </summary>
		protected override void Update ()
		{
			if (_peer != null)
				_peer.Service ();
		}

		#endregion  //init

		#region  Connect

		/// <summary>
		/// Tears down any previous peer before creating a new one. Unlike the base version, it does
		/// not mark itself connected here; it waits for StatusCode.Connect.
		/// </summary>
		public override void Connect (string url, string serverAppId, bool authenticate = true)
		{
			Disconnect ();

			_serverUrl = url;
			_serverApplicationId = serverAppId;

			_autoAuthentication = authenticate;

			_peer = new ExitGames.Client.Photon.PhotonPeer (this, ExitGames.Client.Photon.ConnectionProtocol.Tcp);
			_peer.Connect (_serverUrl, _serverApplicationId);
		}

		#endregion  //Connect

		#region Server Operations

		/// <summary>
		/// Every request uses the same custom operation code, with the serialized bytes under the
		/// ProtoData key; the true argument sends it reliably.
		/// </summary>
		protected override void SendProtoOperationRequest (ProtoOperationRequest protoOpRequest)
		{
			DebugUtils.Log (DebugType.Temp, "SendProtoOperationRequest " + protoOpRequest);

			var ndict = new Dictionary<byte, object> ();
			ndict [(byte)ServiceCode.ProtoData] = ProtobufUtils.SerializeObject<ProtoOperationRequest> (protoOpRequest);
			_peer.OpCustom ((byte)ServiceCode.ProtoOperation, ndict, true);    
		}

		#endregion //Server Operations

		#region Events  callbacks

		/// <summary>
		/// Only the ProtoEvent code is understood; a parse failure or any other code is logged and
		/// ignored.
		/// </summary>
		public void OnEvent (ExitGames.Client.Photon.EventData eventData)
		{
			if (eventData.Code == (byte)ServiceCode.ProtoEvent) {
				ProtoEvent protoEvent = ParseProtoEvent (eventData);
				if (protoEvent != null) {
					OnProtoEvent (protoEvent);
				} else {
					DebugUtils.LogWarning (DebugType.Net, "parse event failed " + eventData.Code);
				}
			} else
				DebugUtils.LogWarning (DebugType.Net, "Received unknown event " + eventData.Code);
		}

		public void OnOperationResponse (ExitGames.Client.Photon.OperationResponse operationResponse)
		{
			DebugUtils.Log (DebugType.Temp, "OnOperationResponse " + operationResponse.ToStringFull ());

			if (operationResponse.OperationCode == (byte)ServiceCode.ProtoOperation)
				HandleNativeOperationResponse (operationResponse);
			else {
				DebugUtils.LogWarning (DebugType.Net, "Unknown response " + operationResponse.OperationCode);
			}
		}

		/// <summary>
		/// Connect and Disconnect change the connection state; the failure statuses only set
		/// offlineReason and leave isConnected unchanged.
		/// </summary>
		public void OnStatusChanged (ExitGames.Client.Photon.StatusCode statusCode)
		{
			DebugReturn (ExitGames.Client.Photon.DebugLevel.INFO, string.Format ("OnStatusChanged: {0}", statusCode));

			switch (statusCode) {
			case ExitGames.Client.Photon.StatusCode.Connect:
				SetConnectionState (true);
				break;
			case ExitGames.Client.Photon.StatusCode.Disconnect:
				SetConnectionState (false);
				break;
			case ExitGames.Client.Photon.StatusCode.ExceptionOnConnect:
				_offlineReason = "Connection failed.\nIs the server online? Firewall open?";
				break;
			case ExitGames.Client.Photon.StatusCode.SecurityExceptionOnConnect:
				_offlineReason = "Security Exception on connect.\nMost likely, the policy request failed.\nIs Photon and the Policy App running?";
				break;
			case ExitGames.Client.Photon.StatusCode.Exception:
				_offlineReason = "Communication terminated by Exception.\nProbably the server shutdown locally.\nOr the network connection terminated.";
				break;
			case ExitGames.Client.Photon.StatusCode.TimeoutDisconnect:
				_offlineReason = "Disconnect due to timeout.\nProbably the server shutdown locally.\nOr the network connection terminated.";
				break;
			case ExitGames.Client.Photon.StatusCode.DisconnectByServer:
				_offlineReason = "Timeout Disconnect by server.\nThe server did not get responses in time.";
				break;
			case ExitGames.Client.Photon.StatusCode.DisconnectByServerLogic:
				_offlineReason = "Disconnect by server.\nThe servers logic (application) disconnected this client for some reason.";
				break;
			case ExitGames.Client.Photon.StatusCode.DisconnectByServerUserLimit:
				_offlineReason = "Server reached it's user limit.\nThe server is currently not accepting connections.\nThe license does not allow it.";
				break;
			default:
				DebugReturn ("StatusCode not handled: " + statusCode);
				break;
			}
		}


		public void DebugReturn (ExitGames.Client.Photon.DebugLevel level, string message)
		{
			DebugUtils.Log (DebugType.Net, level + ": " + message);
		}

		public void DebugReturn (string message)
		{
			DebugUtils.Log (DebugType.Net, message);
		}

		#endregion //Events


		#region  Operation -> Request mapping

		/// <summary>
		/// A response that fails to parse is dropped, so its pending operation stays in the list
		/// and its callback does not run.
		/// </summary>
		void HandleNativeOperationResponse (ExitGames.Client.Photon.OperationResponse nativeResponse)
		{
			ProtoOperationResponse protoResponse = ParseProtoOperationResponse (nativeResponse);
			if (protoResponse == null) {
				DebugUtils.LogError ("Response parse error");
				return;
			}

			ProcessProtoOperationResponse (protoResponse);
		}

		#endregion  //op->request


		#region native response parsing

		/// <summary>
		/// Any exception, such as a missing ProtoData parameter or a value that is not a byte
		/// array, is logged and turned into null.
		/// </summary>
		ProtoOperationResponse ParseProtoOperationResponse (ExitGames.Client.Photon.OperationResponse nativeResponse)
		{
			ProtoOperationResponse protoResponse;
			try {				
				protoResponse = ProtobufUtils.DeserializeObject<ProtoOperationResponse> ((byte[])nativeResponse.Parameters [(byte)ServiceCode.ProtoData]);
			} catch (Exception e) {
				DebugUtils.LogWarning (DebugType.Net, "Parse ProtoOperationResponse error " + nativeResponse.ToStringFull () + ": " + e.Message);
				return null;
			}
			return protoResponse;
		}

		ProtoEvent ParseProtoEvent (ExitGames.Client.Photon.EventData nativeEvent)
		{
			ProtoEvent protoEvent;
			try {
				protoEvent = ProtobufUtils.DeserializeObject<ProtoEvent> ((byte[])nativeEvent.Parameters [(byte)ServiceCode.ProtoData]);
			} catch (Exception e) {
				DebugUtils.LogWarning (DebugType.Net, "Parse ProtoEvent error " + nativeEvent.ToStringFull () + ": " + e.Message);
				return null;
			}
			return protoEvent;
		}

		#endregion  //response parsing


		#region Connection destroy

		/// <summary>
		/// Base Disconnect runs first, so ConnectionError is raised while the peer still exists;
		/// the peer is then closed and released.
		/// </summary>
		public override void Disconnect ()
		{
			base.Disconnect ();

			if (_peer != null) {
				_peer.Disconnect ();
				_peer = null;
			}
		}

		#endregion //connection destroy

		#region Destroy

		/// <summary>
		/// Disconnect runs before the base disposal, so ConnectionError can still reach listeners
		/// before the messenger is disposed.
		/// </summary>
		public override void Dispose ()
		{
			if (isDisposed)
				return;

			Disconnect ();

			base.Dispose ();
		}

		#endregion
	}
}
