/*
 * Lists the battles currently open, keyed by string, together with lobby membership entries, both
 * as optional protobuf-net maps. MakeClone deep-copies each map entry by entry, and ToString
 * flattens both maps into one log line.
 */
using System.Collections.Generic;
using Framework.GameCore.Data;
using Framework.Photon.Data;
using Framework.Photon.Data.Battle;
using ProtoBuf;

namespace Framework.Photon.Responses
{
	[ProtoContract]
	public class GetCurrentBattlesOpResponse : ProtoOperationResponse
	{
		[ProtoMember( 1 , IsRequired=false)]
		public Dictionary<string,ShortBattleLobbyData> battleLobbyDict;

		[ProtoMember( 2 , IsRequired=false)]
		public Dictionary<string,RoomMemberData> userLobbyMemberDict;

		public GetCurrentBattlesOpResponse()
		{
			opCode = (byte)LobbyOpCode.GetCurrentBattles;
		}

		public override ProtoOperationResponse MakeClone()
		{
			var response = new GetCurrentBattlesOpResponse
			{
				opCode=opCode,
				roomId=roomId,
				requestId=requestId,
				returnCode=returnCode,
				debugMessage=debugMessage,
				
			};
			// A null map stays null in the clone, while an empty map becomes a new empty map, so
			// the caller can still tell "not sent" from "sent empty".
			if(battleLobbyDict!=null)
			{
				// A fresh dictionary is built so the clone shares neither the map nor its values
				// with the original; each value is copied through its own MakeClone.
				response.battleLobbyDict = new Dictionary<string, ShortBattleLobbyData>();
				foreach(var key in battleLobbyDict.Keys)
				{
					response.battleLobbyDict[key] = battleLobbyDict[key].MakeClone();
				}
			}

			if(userLobbyMemberDict!=null)
			{
				response.userLobbyMemberDict = new Dictionary<string, RoomMemberData>();
				foreach(var key in userLobbyMemberDict.Keys)
				{
					response.userLobbyMemberDict[key] = userLobbyMemberDict[key].MakeClone();
				}
			}
			return response;		
		}

		public override string ToString()
		{
			// Battle values are appended with no separator and no keys. For an empty or null map
			// the result is "{  }", with two spaces, because "{ " and " }" each carry one.
			var battleLobbyDataStr = "{ ";
			if(battleLobbyDict!=null)
			{
				foreach(var value in battleLobbyDict.Values)
				{
					battleLobbyDataStr+=value.ToString();
				}
			}
			battleLobbyDataStr+=" }";

			// Members are written as key=>value followed by a space. With one key "a" this gives
			// "{ a=>… }", and an empty or null map gives "{ }".
			var lobbyMemberDictStr = "{ ";
			if(userLobbyMemberDict!=null)
			{
				foreach(var key in userLobbyMemberDict.Keys)
				{
					lobbyMemberDictStr+=key +"=>"+userLobbyMemberDict[key].ToString()+" ";
				}
			}
			lobbyMemberDictStr+="}";
			return string.Format( "[GetCurrentBattlesOpResponse opCode={0}, roomId={1}, requestId={2}, returnCode={3}, battleLobbyDict={4} userLobbyMemberDict={5}]" , opCode, roomId, requestId, returnCode, battleLobbyDataStr,lobbyMemberDictStr);
		}
	}
}
