/*
 * Plain holder for the automatic matchmaking lobby state; by default it has the fixed room id
 * "AutoLobby" and is not in the room.
 */
using Framework.Common.Collections;
using Framework.Photon.Data.Battle;

namespace ClientFramework.Lobby
{
    public class AutoLobbyInfo
    {
        public string id;
        public bool currentlyInRoom;

        public string gameType;
        public PlayerDescriptionBase playerDescription;

        public AutoLobbyInfo()
        {
            id = "AutoLobby";
            currentlyInRoom = false;
        }
    }
}
