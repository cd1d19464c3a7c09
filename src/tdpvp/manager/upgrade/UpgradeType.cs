/*
 * Serializable upgrade definition with display and localized names, image, class name,
 * description, cost and maximum level.
 */
using System;

namespace tdpvp.manager.upgrade
{
    [Serializable]
    public class UpgradeType
    {
        public int upgradeType;
        public string name;
        public string localizeName;
        public string image;
        public string className;
        public string description;
        public int cost;
        public int maxLevel;

        public UpgradeType()
        {
        }
    }
}
