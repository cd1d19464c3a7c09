using Sfs2X;
using UnityEngine;

namespace TowerDefence.Network
{
    /// <summary>The game-server connection.</summary>
    public class NetworkConnector : Singleton<NetworkConnector>
    {
        public SmartFox SfsServices;
    }
}
