/*
 * Pairs one outgoing request with its completion callback. StartOperation stamps the request id.
 * HandleResponse stores the reply, sets success when the return code is OK, and invokes the
 * callback once; Dispose drops every reference.
 */
using System;
using UnityEngine;
using Framework.Photon;
using Framework.Common;

namespace ClientFramework.Server
{
	public class ServerOperation
	{
		/// <summary>
		/// Read from the request, so it becomes 0 once Dispose clears the request.
		/// </summary>
		public int requestId {
			get {
				return request != null ? request.requestId : 0;
			}
		}

		protected Action<ServerOperation> _onOperationCompleteCallback;
		/// <summary>
		/// -1 while no request is in flight; set from Environment.TickCount on start.
		/// </summary>
		protected int _startTime = -1;

		#region Init

		public ServerOperation (ProtoOperationRequest protoOprequest, Action<ServerOperation> onOperationCompleteCallback)
		{
			this.request = protoOprequest;
			this._onOperationCompleteCallback = onOperationCompleteCallback;
		}

		#endregion Init

		#region Operation

		public ProtoOperationRequest request {
			get;
			private set;
		}

		public ProtoOperationResponse response {
			get;
			private set;
		}

		public bool success {
			get;
			private set;
		}

		public ProtoOperationRequest StartOperation (int requestId)
		{
			success = false;

			_startTime = Environment.TickCount;
			request.requestId = requestId;

			return request;
		}

		internal void HandleResponse (ProtoOperationResponse protoOpResponse)
		{
			DebugUtils.Log (DebugType.Net, "OnResponse " + protoOpResponse);
			response = protoOpResponse;
			_startTime = -1;

			success = response.returnCode == (int)ServerReturnCodes.OK;

			if (_onOperationCompleteCallback != null)
				_onOperationCompleteCallback (this);
			_onOperationCompleteCallback = null;
		}

		#endregion

		#region Destroy

		public void Dispose ()
		{
			request = null;
			response = null;
			_startTime = -1;

			_onOperationCompleteCallback = null;

		}

		#endregion
	}

}
