/*
 * Numeric codes for Photon messages: service channels, operation codes for auth, rooms, lobby,
 * game commands and game data, and event codes for room, lobby and data changes.
 */
using UnityEngine;

namespace Framework.Photon
{
    public enum ServiceCode : byte
    {
        ProtoOperation = 11,
        ProtoEvent = 21,
        ProtoData = 22
    }

    public enum CommonOpCode : byte
    {
        Auth = 11,
        Login = 12,
        GetUserData = 13,
        RegisterUser = 14,

        JoinRoom = 21,
        LeaveRoom = 22,

        /// <summary>
        /// At 250, GameCommand stays within byte range, well apart from the lower common codes.
        /// </summary>
        GameCommand = 250
    }

    public enum LobbyOpCode : byte
    {
        GetCurrentBattles = 151,
        CreatePveBattle = 161,
        GetBattleLobbyData = 161,
    }

    /// <summary>
    /// Event codes use int instead of byte like the operation codes, so values such as 20001 fit.
    /// </summary>
    public enum CommonEventCode : int
    {
        RoomStateChanged = 20001,
        MemberAdded = 20002,
        MemberRemoved = 20003,
        MemberDataChanged = 20004,

        GameEvent = 20005
    }

    public enum LobbyEventCode : int
    {
        BattleCreated = 25001
    }

    public enum GameDBOpCode : byte
    {
        GetStaticData = 51,
        GetUserArmies = 71,
        SaveUserArmy = 72,
        DeleteUserArmy = 73,
    }

    public enum GameDBEventCode : byte
    {
        /// <summary>
        /// This reuses 51, the number of GetStaticData, but in a separate enum.
        /// </summary>
        StaticDataChanged = 51
    }
}
