using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace TowerDefence.Network
{
    /// <summary>
    /// The requests of the pre-match lobby. The server answers through MyNetworkHandler: found
    /// competitor ("FC"), game waiting ("gW"), player ready ("pR") and enter game ("eG").
    /// </summary>
    public class PrePvpNetworkHandler
    {
        static PrePvpNetworkHandler _instance;

        public static PrePvpNetworkHandler Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PrePvpNetworkHandler();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Asks for a match in a room of this type.
        /// </summary>
        public void SelectRoom(int roomType)
        {
            ISFSObject dataObj = new SFSObject();
            dataObj.PutInt(ParamId.roomType, roomType);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest(SFCommand.JOIN_ROOM_TYPE, dataObj));
        }

        /// <summary>
        /// Sends the player's class, hero (0 for an attacker) and minions to the game room.
        /// </summary>
        public void Ready(int playerClass, int heroId, int[] minions)
        {
            ISFSObject dataObj = new SFSObject();
            dataObj.PutInt(ParamId.playerClass, playerClass);
            dataObj.PutInt(ParamId.heroId, heroId);
            dataObj.PutIntArray(ParamId.minions, minions);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest(SFCommand.PLAYER_READY, dataObj, NetworkConnector.Instance.SfsServices.LastJoinedRoom));
        }
    }
}
