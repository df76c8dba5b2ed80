/*
 * Battle-side server proxy. Each server event that is a GameEventBase goes to the owning
 * BattleMediator. JoinBattle, LeaveBattle and SendGameCommand each wrap a request in a
 * ServerOperation and queue it with AddServerOperation. Results come back through the operation's
 * completion lambda, which reports success or failure to an optional callback.
 */
using ClientFramework.Server;
using Framework.Common;
using Framework.GameCore.Data;
using Framework.Photon;
using Framework.Photon.Data.Battle;
using Framework.Photon.Requests;
using Framework.Photon.Responses;
using System;
using UnityEngine;

namespace ClientFramework.Battles
{
	public class BattleServerProxy : ServerProxy
	{
		private BattleMediator _battleMediator;
		
		public void Initialize (BattleMediator battleMediator)
		{
			// The mediator must be stored before the override runs, since that override refuses to
			// initialize without it.
			_battleMediator = battleMediator;

			Initialize ();
		}
		
		protected override bool Initialize ()
		{
			// Without a mediator, base initialization is skipped entirely and no listener is
			// added.
			if (_battleMediator == null)
			{
				return false;
			}

			if (!base.Initialize ())
			{
				return false;
			}

			eventMessenger.AddAnyEventListener (OnServerEvent);
			
			return true;
		}
		
		private void OnServerEvent (IEvent e)
		{
			GameEventBase gameEvent = e as GameEventBase;
			// Events of other types are ignored.
			if (gameEvent == null)
			{
				return;
			}

			_battleMediator.OnGameEvent (gameEvent);
		}
		
		public void JoinBattle (string battleId, Action<bool, string> callback)
		{
			JoinRoomOpRequest request = new JoinRoomOpRequest () {
				roomId = battleId
			};
			
			ServerOperation operation = new ServerOperation (request,
			                                                 (ServerOperation op) =>
				{
					// The callback gets false, with the same battleId, when the operation failed
					// or the response is not a JoinRoomOpResponse. A null callback is allowed.
					if (!op.success)
					{
						if (callback != null)
						{
							callback (false, battleId);
						}
						return;
					}
					
					JoinRoomOpResponse response = op.response as JoinRoomOpResponse;
					
					if (response == null)
					{
						if (callback != null)
						{
							callback (false, battleId);
						}
						return;
					}
					
					if (callback != null)
					{
						callback (true, battleId);
					}
				});
			
			AddServerOperation (operation);
		}
		
		public void LeaveBattle (string battleId, Action<bool, string> callback)
		{
			LeaveRoomOpRequest request = new LeaveRoomOpRequest () {
				roomId = battleId
			};
			
			ServerOperation operation = new ServerOperation (request,
			                                                 (ServerOperation op) =>
				{
					// Same pattern as JoinBattle, with LeaveRoomOpResponse as the expected reply.
					if (!op.success)
					{
						if (callback != null)
						{
							callback (false, battleId);
						}
						return;
					}
					
					LeaveRoomOpResponse response = op.response as LeaveRoomOpResponse;
					
					if (response == null)
					{
						if (callback != null)
						{
							callback (false, battleId);
						}
						return;
					}
					
					if (callback != null)
					{
						callback (true, battleId);
					}
				});
			
			AddServerOperation (operation);
		}
		
		public void SendGameCommand (GameCommandBase command, Action<bool> callback)
		{
			ServerOperation operation = new ServerOperation (command,
			                                                 (ServerOperation op) =>
				{
					if (!op.success)
					{
						if (callback != null)
						{
							callback (false);
						}
						return;
					}
					
					// Any non-null response counts as success; unlike join and leave, its type is
					// not checked.
					ProtoOperationResponse response = op.response;
					
					if (response == null)
					{
						if (callback != null)
						{
							callback (false);
						}
						return;
					}
					
					if (callback != null)
					{
						callback (true);
					}
				});
			
			AddServerOperation (operation);
		}

		public override void Dispose ()
		{
			if (isDisposed)
			{
				return;
			}

			// Unsubscribed before base.Dispose, so no event reaches the mediator reference being
			// dropped.
			eventMessenger.RemoveAnyEventListener (OnServerEvent);
			_battleMediator = null;

			base.Dispose ();
		}
	}
}
