/*
 * One level of a tower-type upgrade, with its name, description, image, cost and max level. It has
 * no SFS reader; UserInfo fills lists of it from JSON text through JsonHelper, and it is marked
 * Serializable with public fields.
 */
using TowerDefence.Network;
using Sfs2X.Entities.Data;
using System;
using TowerDefence.Interface;

namespace TowerDefense.Data
{
    [Serializable]
    public class TowerTypeUpgrade : BaseData
    {
        public int upgradeType;
        public int level;
        public string name;
        public string localizeName;
        public string desc;
        public string image;
        public int cost;
        public int maxLevel;

        public TowerTypeUpgrade()
        {
        }
    }
}
