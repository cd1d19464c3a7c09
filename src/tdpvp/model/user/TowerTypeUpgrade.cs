/*
 * Keeps one user's upgrade levels for one tower type in two forms: towerTypeUpgrades, the stored
 * JSON array of {upgradeType, level} objects, and towerUpgrades, an array of [upgradeType, level]
 * pairs. populateUpgrades parses the string if the array is still null, reshapes the pairs and
 * writes the string back. upLevelUpgradeType edits only the array, while reset zeroes levels and
 * rewrites the string.
 */
using System;
using Sfs2X.Entities.Data;
using tdpvp.manager.upgrade;

namespace tdpvp.model.user
{
    public class TowerTypeUpgrade
    {
        public int upgradeId;
        public int userId;
        public int towerType;

        //Database value
        public String towerTypeUpgrades;

        /// <summary>
        /// Null until parseUpgrades or populateUpgrades fills it; upLevelUpgradeType reads Length
        /// without a null check, so one of those must have run first.
        /// </summary>
        public int[][] towerUpgrades;

        public TowerTypeUpgrade()
        {
        }

        /// <summary>
        /// Builds one [upgradeType, level] pair per object in the stored JSON array, reading the
        /// int keys upgradeType and level; an empty array string gives a zero-length array.
        /// </summary>
        private void parseUpgrades()
        {
            ISFSArray upgrades = SFSArray.NewFromJsonData(towerTypeUpgrades);

            int i = 0, size = upgrades.Size();
            towerUpgrades = new int[size][];
            for (int j = 0; j < size; j++)
            {
                towerUpgrades[j] = new int[2];
            }
            for (; i < size; i++)
            {
                ISFSObject upgradeData = upgrades.GetSFSObject(i);
                towerUpgrades[i][0] = upgradeData.GetInt("upgradeType");
                towerUpgrades[i][1] = upgradeData.GetInt("level");
            }
        }

        /// <summary>
        /// Reorders and filters the pairs to the given type list: stored levels carry over, new
        /// types start at 0, and types not in the list are dropped. Example: stored [[5,2],[7,1]]
        /// with upgrades [7,9] gives [[7,1],[9,0]]. Null or empty input returns with nothing
        /// changed.
        /// </summary>
        public void populateUpgrades(int[] upgrades)
        {
            if (upgrades == null || upgrades.Length == 0)
                return;
            if (towerUpgrades == null)
                parseUpgrades();
            int[][] upgradeList = new int[upgrades.Length][];
            for (int i = 0; i < upgrades.Length; i++)
            {
                upgradeList[i] = new int[2];
            }
            for (int i = 0; i < upgrades.Length; i++)
            {
                upgradeList[i][0] = upgrades[i];
                upgradeList[i][1] = 0;
                if (towerUpgrades != null)
                {
                    for (int j = 0; j < towerUpgrades.Length; j++)
                    {
                        // If a type is stored twice, the first match wins.
                        if (towerUpgrades[j] != null && towerUpgrades[j][0] == upgrades[i])
                        {
                            upgradeList[i][1] = towerUpgrades[j][1];
                            break;
                        }
                    }
                }
            }
            towerUpgrades = upgradeList;
            towerTypeUpgrades = towerUpgradesToJson();
        }

        public String towerUpgradesToJson()
        {
            if (towerUpgrades == null)
            {
                return "[]";
            }
            // Doubled braces are literal braces in String.Format; {0} takes the type and {1} the
            // level.
            String template = "{{\"upgradeType\":{0},\"level\":{1}}}";
            String result = "[";

            for (int i = 0; i < towerUpgrades.Length; i++)
            {
                if (i > 0)
                {
                    result += ",";
                }
                result += String.Format(template, towerUpgrades[i][0], towerUpgrades[i][1]);
            }
            return result + "]";
        }

        public String towerUpgradesToJsonFullData()
        {
            if (towerUpgrades == null)
            {
                return "[]";
            }
            String template = "{{\"upgradeType\":{0},\"level\":{1},\"name\":\"{2}\",\"localizeName\":\"{3}\",\"image\":\"{4}\",\"desc\":\"{5}\",\"cost\":{6},\"maxLevel\":{7}}}";
            String result = "[";
            for (int i = 0; i < towerUpgrades.Length; i++)
            {
                if (i > 0)
                {
                    result += ",";
                }
                UpgradeType up = UpgradeTypeManager.instance.getUpgrade(towerUpgrades[i][0]);
                result += String.Format(template, towerUpgrades[i][0], towerUpgrades[i][1], up.name, up.localizeName, up.image, up.description, up.cost, up.maxLevel);
            }
            return result + "]";
        }

        //Client toSFSobject
        public ISFSObject toSFSObject()
        {
            ISFSObject towerTypeUpgradData = new SFSObject();

            towerTypeUpgradData.PutInt("towerType", towerType);

            towerTypeUpgradData.PutUtfString("towerUpgrades", towerUpgradesToJsonFullData());

            return towerTypeUpgradData;
        }

        /// <summary>
        /// Raises by one the first entry of that type that is below maxLevel and is either first in
        /// the list or follows an entry with level above 0. Example: [[3,0],[4,0]] refuses type 4
        /// and returns false; type 3 gives [[3,1],[4,0]], after which type 4 is allowed.
        /// </summary>
        public bool upLevelUpgradeType(int upgradeType, int maxLevel)
        {
            int[] u;
            for (int i = 0; i < towerUpgrades.Length; i++)
            {
                u = towerUpgrades[i];
                if (u[0] == upgradeType && u[1] < maxLevel)
                {
                    if (i == 0 || towerUpgrades[i - 1][1] > 0)
                    {   //if this is the first upgrade or the previous one needed to pass
                        u[1] += 1;
                        return true;
                    }
                }
            }
            return false;
        }

        public int reset()
        {
            if (towerUpgrades == null)
            {
                return 0;
            }
            int totalGold = 0, cost;
            foreach (int[] u in towerUpgrades)
            {
                // The refund is cost times level, a flat price per level; costs 100 and 50 at
                // levels 3 and 2 return 400.
                cost = UpgradeTypeManager.instance.getUpgrade(u[0]).cost;
                totalGold += cost * u[1];
                u[1] = 0;
            }
            towerTypeUpgrades = towerUpgradesToJson();
            return totalGold;
        }
    }
}
