using System.Collections.Generic;

namespace tdpvp.manager.upgrade
{
    /// <summary>
    /// The tower upgrades of the game tables: the upgrade types, keyed by upgradeType, and their
    /// levels, keyed by upgradeTypeSpecId. Both tables come through SetDataFromJson, and the key
    /// field tells which one it is.
    /// </summary>
    public class UpgradeTypeManager : BaseManager
    {
        public static UpgradeTypeManager instance = new UpgradeTypeManager();

        private static string SPECIFICATION_KEY = "upgradeTypeSpecId";

        private Dictionary<int, UpgradeType> _upgrades = new Dictionary<int, UpgradeType>();
        private Dictionary<int, SpecificationUpgradeType> _specifications = new Dictionary<int, SpecificationUpgradeType>();

        public override void SetDataFromJson(string key, string jsonData)
        {
            if (key == SPECIFICATION_KEY)
            {
                _specifications = CreateDataFromJson<SpecificationUpgradeType>(key, jsonData);
            }
            else
            {
                _upgrades = CreateDataFromJson<UpgradeType>(key, jsonData);
            }
        }

        /// <summary>
        /// Null for an unknown type.
        /// </summary>
        public UpgradeType getUpgrade(int upgradeType)
        {
            UpgradeType upgrade;
            _upgrades.TryGetValue(upgradeType, out upgrade);
            return upgrade;
        }

        /// <summary>
        /// The upgrade's value at that level, or null when it has no such level.
        /// </summary>
        public SpecificationUpgradeType getSpecificationUpgrade(int upgradeType, int level)
        {
            foreach (SpecificationUpgradeType spec in _specifications.Values)
            {
                if (spec.upgradeType == upgradeType && spec.upgradeLevel == level)
                {
                    return spec;
                }
            }
            return null;
        }
    }
}
