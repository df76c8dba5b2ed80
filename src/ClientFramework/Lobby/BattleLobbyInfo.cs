/*
 * Client-side cache of battle lobby rooms. BattleLobbyInfo holds one room's description, state,
 * members and counts, plus a copy of the local user's own membership. LobbyInfoCollection keys
 * these by battle id and keeps them in step with short and full server updates and with single
 * member changes. The short and full updates raise BattlesInfoChanged on every call, and the other
 * methods raise it only when something changed. Counts are adjusted step by step between full
 * updates, which recompute them from the member dictionary.
 */
using System;
using System.Collections.Generic;
using ClientFramework.App;
using Framework.Common;
using Framework.Common.Collections;
using Framework.Photon;
using Framework.Photon.Data;
using Framework.Photon.Data.Battle;
using Framework.Photon.Events.Lobby;
using UnityEngine;

namespace ClientFramework.Lobby
{
    public class BattleLobbyInfo : IHaveID<string>
    {
        public string id { get; private set; }

        public BattleDescriptionBase battleDescription;
        public RoomState roomState;

        /// <summary>
        /// The local user's membership in this room, built from the app user at construction; it is
        /// kept apart from members, so it exists even before any member list arrives.
        /// </summary>
        public RoomMemberData userMemberData;

        /// <summary>
        /// Short updates set these counts without filling members, so they do not always match the
        /// dictionary's contents.
        /// </summary>
        public int memberCount;
        public int onlineMemberCount;
        public Dictionary<string, RoomMemberData> members = new Dictionary<string, RoomMemberData>();

        /// <summary>
        /// MinValue marks that no update of that kind has arrived yet.
        /// </summary>
        public DateTime lastShortUpdate = DateTime.MinValue;
        public DateTime lastDetailUpdate = DateTime.MinValue;

        public BattleLobbyInfo(string battleId, BattleDescriptionBase battleDescription, RoomState roomState)
        {
            id = battleId;
            this.battleDescription = battleDescription;
            this.roomState = roomState;

            userMemberData = new RoomMemberData
            {
                userId = ClientApplication.instance.appUser.userId,
                userName = ClientApplication.instance.appUser.socialData.screenName,
                memberRole = RoomMemberRole.NotInRoom,
                currentlyInRoom = false
            };
        }
    }

    public class LobbyInfoCollection : ItemCollection<string, BattleLobbyInfo>
    {
        public LobbyInfoCollection()
            : base(null)
        {
        }

        /// <summary>
        /// Returns the rooms where the local user is a Player and the state is neither Default nor
        /// Finished; a Starting room with the user as Player is included, but the same room with
        /// the user in any other role is not.
        /// </summary>
        public List<BattleLobbyInfo> GetUserBattleLobbies()
        {
            var result = new List<BattleLobbyInfo>();

            foreach (var item in _items.Values)
            {
                if (item.roomState == RoomState.Default)
                    continue;

                if (item.roomState == RoomState.Finished)
                    continue;

                if (item.userMemberData.memberRole != RoomMemberRole.Player)
                    continue;

                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Throws if the id is already cached; the update methods call it only after GetItem found
        /// nothing.
        /// </summary>
        private BattleLobbyInfo AddBattleInfo(string battleId, BattleDescriptionBase battleDescription, RoomState roomState)
        {
            if (HaveItem(battleId))
            {
                throw new InvalidOperationException();
            }

            var battleInfo = new BattleLobbyInfo(battleId, battleDescription, roomState);
            AddItem(battleInfo);

            return battleInfo;
        }

        /// <summary>
        /// Creates the entry the first time the id is seen, otherwise only refreshes its state, so
        /// the description is taken only on creation. Counts come from the server summary, and a
        /// null memberData means the user is not in the room.
        /// </summary>
        public void UpdateShortBattleLobbyData(ShortBattleLobbyData shortBattleLobbyData, RoomMemberData memberData)
        {
            var battleInfo = GetItem(shortBattleLobbyData.battleId);
            if (battleInfo == null)
            {
                battleInfo = AddBattleInfo(shortBattleLobbyData.battleId, shortBattleLobbyData.battleDescription, shortBattleLobbyData.roomState);
            }
            else
            {
                battleInfo.roomState = shortBattleLobbyData.roomState;
            }

            battleInfo.memberCount = shortBattleLobbyData.memberCount;
            battleInfo.onlineMemberCount = shortBattleLobbyData.onlineMemberCount;

            if (memberData != null)
            {
                battleInfo.userMemberData.memberRole = memberData.memberRole;
                battleInfo.userMemberData.currentlyInRoom = memberData.currentlyInRoom;
            }
            else
            {
                battleInfo.userMemberData.memberRole = RoomMemberRole.NotInRoom;
                battleInfo.userMemberData.currentlyInRoom = false;
            }

            battleInfo.lastShortUpdate = DateTime.Now;

            eventMessenger.Raise(new SimpleEvent((int)LobbyEventType.BattlesInfoChanged));
        }

        /// <summary>
        /// Replaces members with the server's dictionary by reference, or with an empty one if none
        /// was sent. It then derives the user's own membership from the entry under their id and
        /// recounts. For example, three members with two currentlyInRoom give memberCount 3 and
        /// onlineMemberCount 2. Both timestamps are refreshed.
        /// </summary>
        public BattleLobbyInfo UpdateFullBattleLobbyData(BattleLobbyData fullBattleLobbyData)
        {
            var battleInfo = GetItem(fullBattleLobbyData.battleId);
            if (battleInfo == null)
            {
                battleInfo = AddBattleInfo(fullBattleLobbyData.battleId, fullBattleLobbyData.battleDescription, fullBattleLobbyData.roomState);
            }
            else
            {
                battleInfo.roomState = fullBattleLobbyData.roomState;
            }

            battleInfo.members = fullBattleLobbyData.members;
            if (battleInfo.members == null)
            {
                battleInfo.members = new Dictionary<string, RoomMemberData>();
            }

            battleInfo.battleDescription = fullBattleLobbyData.battleDescription;

            var userId = ClientApplication.instance.appUser.userId;
            if (battleInfo.members.ContainsKey(userId))
            {
                battleInfo.userMemberData.memberRole = battleInfo.members[userId].memberRole;
                battleInfo.userMemberData.currentlyInRoom = battleInfo.members[userId].currentlyInRoom;
            }
            else
            {
                battleInfo.userMemberData.memberRole = RoomMemberRole.NotInRoom;
                battleInfo.userMemberData.currentlyInRoom = false;
            }

            var onlineMemberCount = 0;

            foreach (var memberData in battleInfo.members.Values)
            {
                if (memberData.currentlyInRoom)
                {
                    onlineMemberCount++;
                }
            }

            battleInfo.memberCount = battleInfo.members.Count;
            battleInfo.onlineMemberCount = onlineMemberCount;
            battleInfo.lastShortUpdate = DateTime.Now;
            battleInfo.lastDetailUpdate = DateTime.Now;

            eventMessenger.Raise(new SimpleEvent((int)LobbyEventType.BattlesInfoChanged));

            return battleInfo;
        }

        public void RemoveBattles(List<string> battleIdList)
        {
            var changed = false;
            foreach (var battleId in battleIdList)
            {
                if (!HaveItem(battleId))
                {
                    continue;
                }

                var battleInfo = GetItem(battleId);
                // Any code still holding this object sees the room as closed after it leaves the
                // collection.
                battleInfo.roomState = RoomState.Closed; // для оповещения

                RemoveItem(battleId);

                changed = true;
            }

            // The event is raised once for the whole list, and not at all if none of the ids was
            // cached.
            if (!changed)
            {
                return;
            }

            eventMessenger.Raise(new SimpleEvent((int)LobbyEventType.BattlesInfoChanged));
        }

        public void AddOrUpdateLobbyMember(string battleId, RoomMemberData memberData)
        {
            var battleInfo = GetItem(battleId);
            if (battleInfo == null)
            {
                return;
            }

            // NotInRoom is rejected here; members leave through RemoveUserFromLobby instead.
            if (memberData.memberRole == RoomMemberRole.NotInRoom)
            {
                throw new InvalidOperationException();
            }

            var changed = false;

            // A new member is stored and counted. An existing one is updated field by field, so
            // the online count moves only when its in-room flag flips: with an online count of 2,
            // a member going from in the room to out brings it to 1.
            if (!battleInfo.members.ContainsKey(memberData.userId))
            {
                battleInfo.members[memberData.userId] = memberData;
                battleInfo.memberCount++;
                if (memberData.currentlyInRoom)
                {
                    battleInfo.onlineMemberCount++;
                }
                changed = true;
            }
            else
            {
                var localMemberData = battleInfo.members[memberData.userId];

                if (localMemberData.currentlyInRoom != memberData.currentlyInRoom)
                {
                    localMemberData.currentlyInRoom = memberData.currentlyInRoom;

                    if (localMemberData.currentlyInRoom)
                    {
                        battleInfo.onlineMemberCount++;
                    }
                    else
                    {
                        battleInfo.onlineMemberCount--;
                    }

                    changed = true;
                }

                if (localMemberData.memberRole != memberData.memberRole)
                {
                    localMemberData.memberRole = memberData.memberRole;
                    changed = true;
                }
            }

            if (!changed)
            {
                return;
            }

            // The local user's copy is synced only when a change for that user was applied.
            if (battleInfo.userMemberData.userId == memberData.userId)
            {
                battleInfo.userMemberData.memberRole = memberData.memberRole;
                battleInfo.userMemberData.currentlyInRoom = memberData.currentlyInRoom;
            }
            
            eventMessenger.Raise(new SimpleEvent((int)LobbyEventType.BattlesInfoChanged));
        }
        
        /// <summary>
        /// An unknown battle or user changes nothing and raises no event; otherwise memberCount
        /// drops by one, and onlineMemberCount also drops if the member was in the room.
        /// </summary>
        public void RemoveUserFromLobby(string battleId, string userId)
        {
            var battleInfo = GetItem(battleId);
            if (battleInfo == null)
            {
                return;
            }

            var changed = false;
            if (battleInfo.members.ContainsKey(userId))
            {
                var memberData = battleInfo.members[userId];
                if (memberData.currentlyInRoom)
                {
                    battleInfo.onlineMemberCount--;
                }
                battleInfo.members.Remove(userId);
                battleInfo.memberCount--;

                changed = true;
            }

            if (!changed)
            {
                return;
            }

            if (battleInfo.userMemberData.userId == userId)
            {
                battleInfo.userMemberData.memberRole = RoomMemberRole.NotInRoom;
                battleInfo.userMemberData.currentlyInRoom = false;
            }

            eventMessenger.Raise(new SimpleEvent((int)LobbyEventType.BattlesInfoChanged));
        }

        /// <summary>
        /// An unknown battle is logged as an error, and an unchanged state raises no event.
        /// </summary>
        public void UpdateRoomState(string battleId, RoomState roomState)
        {
            var battleInfo = GetItem(battleId);
            if (battleInfo == null)
            {
                DebugUtils.LogError("UpdateRoomState(" + battleId + "," + roomState + ") failed. battle not found");
                return;
            }
            if (battleInfo.roomState == roomState)
            {
                return;
            }

            battleInfo.roomState = roomState;

            eventMessenger.Raise(new SimpleEvent((int)LobbyEventType.BattlesInfoChanged));
        }
    }
}
