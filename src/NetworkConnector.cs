using Sfs2X;
using UnityEngine;

namespace TowerDefence.Network
{
    /// <summary>
    /// The game-server connection. Each Connect makes a new client with the game's handlers
    /// (MyNetworkHandler) and connects it to DefaultHost:DefaultTcpPort; MyNetworkHandler logs in
    /// once it is connected. The client's events are handled every frame.
    /// </summary>
    public class NetworkConnector : Singleton<NetworkConnector>
    {
        public string DefaultHost;
        public int DefaultTcpPort;
        public string Zone;

        public SmartFox SfsServices;

        /// <summary>
        /// This player's id in the game room, as the server gave it.
        /// </summary>
        public static int MyPlayerId
        {
            get { return Instance.SfsServices.MySelf.PlayerId; }
        }

        /// <summary>
        /// A client made before is closed without telling its handlers.
        /// </summary>
        public void Connect()
        {
            if (SfsServices != null)
            {
                SfsServices.RemoveAllEventListeners();
                SfsServices.Disconnect();
            }
            SfsServices = new SmartFox();
            MyNetworkHandler.Instance.AddEventListener();
            MyDebug.Log("Connect to " + DefaultHost + ":" + DefaultTcpPort);
            SfsServices.Connect(DefaultHost, DefaultTcpPort);
        }

        public void Disconnect()
        {
            if (SfsServices != null)
            {
                SfsServices.Disconnect();
            }
        }

        void Update()
        {
            if (SfsServices != null)
            {
                SfsServices.ProcessEvents();
            }
        }

        /// <summary>
        /// Called by the push plugin (see PushNotification) with this device's token.
        /// </summary>
        void OnRegisterPushToken(string deviceToken)
        {
            Singleton<WebAPIConfig>.Instance.PushNotificationAPI(deviceToken);
        }
    }
}
