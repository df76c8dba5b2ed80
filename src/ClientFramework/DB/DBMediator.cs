/*
 * Owns the client's basic server proxy and wraps connecting, logging in and fetching user data in
 * calls that report through callbacks. Awake runs Initialize, which creates the proxy through the
 * overridable CreateServerProxy and subscribes to its connection events. Connect stores a one-shot
 * callback that the next ConnectionEstablished or ConnectionError event consumes. Login and
 * GetUserData report failure at once when the proxy is not connected. Otherwise they queue server
 * operations whose handlers turn the responses into callback arguments.
 */
using System;
using ClientFramework.Server;
using ClientFramework.UI.Windows;
using Framework.Common;
using Framework.Photon.Data.Users;
using Framework.Photon.Requests.DB;
using Framework.Photon.Responses;
using Framework.Photon.Responses.DB;
using UnityEngine;

namespace ClientFramework.DB
{
    public class DBMediator : BasePumpBehaviour
    {
        protected BasicServerProxy _server;
        
        /// <summary>
        /// Pending callback from the latest Connect; it is cleared before it is invoked, so it
        /// fires at most once.
        /// </summary>
        private Action<bool> _connectionCallback;

        protected string _serverUrl;
        protected string _serverAppId;
        
        protected override void Awake()
        {
            base.Awake();
			Initialize();
        }

        protected override bool Initialize()
        {
            // If the base class reports that it did not initialize, this returns with _server left
            // unset.
            if (!base.Initialize())
            {
                return false;
            }

            var serverObject = new GameObject("Server");
            serverObject.transform.SetParent(transform);
            _server = CreateServerProxy();
            
            _server.eventMessenger.AddListener((int) ConnectionEventType.ConnectionError, OnConnectionError);
            _server.eventMessenger.AddListener((int) ConnectionEventType.ConnectionEstablished, OnConnectionEstablished);

            return true;
        }

        /// <summary>
        /// Overridable factory; the default adds a ServerProxy component to a new child GameObject.
        /// </summary>
        protected virtual BasicServerProxy CreateServerProxy()
        {
            var serverObject = new GameObject("Server");
            serverObject.transform.SetParent(transform);
            
            return serverObject.AddComponent<ServerProxy>();
        }

        /// <summary>
        /// Disconnects first so the new connection replaces any current one; a callback from an
        /// earlier Connect that has not fired yet is overwritten and never called.
        /// </summary>
        public void Connect(string url, string serverAppId, Action<bool> callback = null)
        {
            _server.Disconnect();
            
            _connectionCallback = callback;

            _serverUrl = url;
            _serverAppId = serverAppId;

            _server.Connect(url, serverAppId, false);
        }
        
        public void Login(UserLoginData userLoginData, Action<bool, UserAuthData> callback = null)
        {
            if (!_server.isConnected)
            {
                DebugUtils.Log(DebugType.Net, "Login error: peer not connected");
                if (callback != null)
                {
                    callback(false, null);
                }
                return;
            }

            var operation = new LoginOpRequest { loginData = userLoginData };

            // A missing or mistyped response counts as failure and leaves the time offset and
            // authentication state untouched.
            var serverOperation = new ServerOperation(operation, op =>
            {
                var response = op.response as LoginOpResponse;

                if (response == null)
                {
                    if (callback != null)
                    {
                        callback(false, null);
                    }
                }
                else
                {
                    // Offset in ticks between the local clock and the server timestamp, for
                    // example local 1,000 with server 400 gives 600; it is recorded whenever a
                    // login response arrives, even if the login failed.
                    _server.serverTimeOffset = DateTime.Now.Ticks - response.timeStamp;

                    // The proxy's authentication flag follows the operation's success.
                    _server.SetAuthenticationResult(op.success);
                    
                    if (callback != null)
                    {
                        callback(op.success, response.authData);
                    }
                }
            });

            _server.AddServerOperation(serverOperation);
        }

        public void GetUserData(Action<bool, AppUserData> callback = null)
        {
            if (!_server.isConnected)
            {
                DebugUtils.Log(DebugType.Net, "Login error: peer not connected");
                if (callback != null)
                {
                    callback(false, null);
                }
                return;
            }

            var operation = new GetUserDataOpRequest();

            var serverOperation = new ServerOperation(operation, op =>
            {
                var response = op.response as GetUserDataOpResponse;

                if (callback != null)
                {
                    // The success flag is passed through as reported even when the response is
                    // missing, in which case the user data is null.
                    callback(op.success, response != null ? response.userData : null);
                }
            });

            _server.AddServerOperation(serverOperation);
        }

        /// <summary>
        /// The callback is swapped out before it runs, so a callback that calls Connect again
        /// installs its own new callback instead of having it cleared.
        /// </summary>
        protected virtual void OnConnectionError(IEvent @event)
        {
            if (_connectionCallback != null)
            {
                var callback = _connectionCallback;
                _connectionCallback = null;
                callback(false);
            }
        }

        protected void OnConnectionEstablished(IEvent @event)
        {
            if (_connectionCallback != null)
            {
                var callback = _connectionCallback;
                _connectionCallback = null;
                callback(true);
            }
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            // The proxy is disposed once and its reference cleared before the base dispose runs.
            if (_server != null)
            {
                _server.Dispose();
                _server = null;
            }

            base.Dispose();
        }
    }
}
