using System.Collections.Generic;

namespace tdpvp.manager.tower
{
    /// <summary>
    /// The tower types of the game tables, by type id; each type's upgrade list is parsed on load.
    /// </summary>
    public class TowerTypeManager : BaseManager
    {
        public static TowerTypeManager instance = new TowerTypeManager();

        private Dictionary<int, TowerType> _towerTypes = new Dictionary<int, TowerType>();

        public override void SetDataFromJson(string key, string jsonData)
        {
            _towerTypes = CreateDataFromJson<TowerType>(key, jsonData);
            foreach (TowerType towerType in _towerTypes.Values)
            {
                towerType.parseUpgrades();
            }
        }

        /// <summary>
        /// The class in tdpvp.entity.tower that builds this type, or null for an unknown type.
        /// </summary>
        public string getClassName(int towerType)
        {
            TowerType type;
            return _towerTypes.TryGetValue(towerType, out type) ? type.className : null;
        }
    }
}
