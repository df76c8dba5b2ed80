/*
 * Answers login and user-data requests locally instead of sending them anywhere.
 * SendProtoOperationRequest routes each request by opCode to a handler. The handler builds a
 * matching response that echoes the request's opCode, roomId and requestId, and hands it to
 * ProcessProtoOperationResponse before the send call returns. Any other opCode throws
 * NotImplementedException.
 */
using System;
using ClientFramework.App;
using ClientFramework.Server;
using Framework.Photon;
using Framework.Photon.Data.Users;
using Framework.Photon.Requests.DB;
using Framework.Photon.Responses.DB;
using M3WShared.App.Data;

namespace App.DB
{
	public class OfflineDBProxy : BasicServerProxy
	{
		public OfflineDBProxy()
		{
		}
		
		protected override void SendProtoOperationRequest(ProtoOperationRequest protoOpRequest)
		{
			switch(protoOpRequest.opCode)
			{
			case (byte)CommonOpCode.Login:
				HandleLoginRequest(protoOpRequest);
				break;
			case (byte)CommonOpCode.GetUserData:
				HandleGetUserDataRequest(protoOpRequest);
				break;
			default:
				throw new NotImplementedException();
			}
		}
		
		private void HandleLoginRequest(ProtoOperationRequest protoOpRequest)
		{
			// The Login opCode must arrive as a LoginOpRequest; otherwise the as-cast yields null
			// and reading loginData throws.
			LoginOpRequest request = protoOpRequest as LoginOpRequest;
			LoginOpResponse response = new LoginOpResponse()
			{
				opCode = protoOpRequest.opCode,
				roomId = protoOpRequest.roomId,
				requestId = protoOpRequest.requestId,
				authData = new UserAuthData()
				{
					authType = request.loginData.authType,
					userId = request.loginData.userId
				}
			};
			ProcessProtoOperationResponse(response);
		}
		
		private void HandleGetUserDataRequest(ProtoOperationRequest protoOpRequest)
		{
			M3WAppUserData userData = new M3WAppUserData();
			// The user id is read from ClientApplication.instance.appUser, so an app user must
			// exist before this request is sent.
			userData.id = ClientApplication.instance.appUser.userId;
			
			userData.resources = new System.Collections.Generic.Dictionary<string, int>();
			
			userData.heroes = new System.Collections.Generic.Dictionary<int, HeroAppData>();
			
			HeroAppData heroAppData;
			
			// Every user gets the same four heroes, ids 1 to 4, at exp 0 and level 0, plus an
			// empty resources map; Add throws on a repeated id, so the ids must stay distinct.
			heroAppData = new HeroAppData()
			{
				id = 1,
				type = "RedHero",
				exp = 0,
				level = 0
			};
			userData.heroes.Add(heroAppData.id, heroAppData);
			
			heroAppData = new HeroAppData()
			{
				id = 2,
				type = "GreenHero",
				exp = 0,
				level = 0
			};
			userData.heroes.Add(heroAppData.id, heroAppData);
			
			heroAppData = new HeroAppData()
			{
				id = 3,
				type = "BlueHero",
				exp = 0,
				level = 0
			};
			userData.heroes.Add(heroAppData.id, heroAppData);
			
			heroAppData = new HeroAppData()
			{
				id = 4,
				type = "YellowHero",
				exp = 0,
				level = 0
			};
			userData.heroes.Add(heroAppData.id, heroAppData);
			
			GetUserDataOpResponse response = new GetUserDataOpResponse()
			{
				opCode = protoOpRequest.opCode,
				roomId = protoOpRequest.roomId,
				requestId = protoOpRequest.requestId,
				userData = userData
			};
			ProcessProtoOperationResponse(response);
		}
	}
}
