using System.Collections.Generic;

namespace tdpvp.manager.solider
{
    /// <summary>
    /// The soldier types of the game tables, by type id; a type names the class in
    /// tdpvp.entity.solider that plays it.
    /// </summary>
    public class SoliderTypeManager : BaseManager
    {
        public static SoliderTypeManager instance = new SoliderTypeManager();

        private Dictionary<int, SoliderType> _types = new Dictionary<int, SoliderType>();

        public override void SetDataFromJson(string key, string jsonData)
        {
            _types = CreateDataFromJson<SoliderType>(key, jsonData);
        }

        /// <summary>
        /// Null for an unknown type.
        /// </summary>
        public SoliderType get(int soliderType)
        {
            SoliderType type;
            _types.TryGetValue(soliderType, out type);
            return type;
        }
    }
}
