using System.Collections.Generic;

namespace tdpvp.manager.classtype
{
    /// <summary>
    /// The player classes of the game tables, by class id, with their hero, tower, map and minion
    /// lists parsed on load.
    /// </summary>
    public class ClassTypeManager : BaseManager
    {
        public static ClassTypeManager instance = new ClassTypeManager();

        private Dictionary<int, ClassType> _classTypes = new Dictionary<int, ClassType>();

        public override void SetDataFromJson(string key, string jsonData)
        {
            _classTypes = CreateDataFromJson<ClassType>(key, jsonData);
            foreach (ClassType classType in _classTypes.Values)
            {
                classType.parseHeroTypes();
                classType.parseTowerTypes();
                classType.parseMaps();
                classType.parseMinions();
            }
        }

        /// <summary>
        /// Null for an unknown class (the NPC's).
        /// </summary>
        public ClassType getClassType(int classType)
        {
            ClassType type;
            _classTypes.TryGetValue(classType, out type);
            return type;
        }
    }
}
