/*
 * Scene singleton that forwards a connect request to NetworkConnector; Instance is null until
 * Awake runs.
 */
using UnityEngine;
using TowerDefense.Data;

namespace TowerDefence
{
    namespace Network
    {
        public class LoginNetworkHandler : MonoBehaviour
        {
            public static LoginNetworkHandler Instance;

            void Awake()
            {
                Instance = this;
            }

            public void ConnectToServer()
            {
                NetworkConnector.Instance.Connect();
            }
        }
    }
}
