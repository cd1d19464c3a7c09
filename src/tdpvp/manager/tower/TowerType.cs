/*
 * Serializable tower type. parseUpgrades decodes the upgradesSequence JSON array of ints into
 * upgradeTypes, which containUprade searches.
 */
using Sfs2X.Entities.Data;
using System;

namespace tdpvp.manager.tower
{
    [Serializable]
    public class TowerType
    {
        public int towerType;
        public string className;
        public string image;
        public string upgradesSequence;
        public string packageName;

        public int[] upgradeTypes;

        public TowerType()
        {
        }

        /// <summary>
        /// containUprade reads upgradeTypes, so call this first; an upgradesSequence of "[3,7]"
        /// yields {3, 7}.
        /// </summary>
        public void parseUpgrades()
        {
            ISFSArray upgrades = SFSArray.NewFromJsonData(upgradesSequence);
            upgradeTypes = new int[upgrades.Size()];
            for (int i=0;i< upgrades.Size();i++)
            {
                upgradeTypes[i] = upgrades.GetInt(i);
            }
        }

        /// <summary>
        /// Linear search: with upgradeTypes {3, 7}, 7 gives true and 5 gives false.
        /// </summary>
        public bool containUprade(int upgrade)
        {
            foreach (int temp in upgradeTypes)
            {
                if (temp == upgrade)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
