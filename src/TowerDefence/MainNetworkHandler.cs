/*
 * Scene singleton that only publishes itself through Instance in Awake; the last instance to wake
 * wins.
 */
using UnityEngine;
using TowerDefense.Data;

namespace TowerDefence
{
    namespace Network
    {
        public class MainNetworkHandler : MonoBehaviour
        {
            public static MainNetworkHandler Instance;

            void Awake()
            {
                Instance = this;
            }
        }
    }
}
