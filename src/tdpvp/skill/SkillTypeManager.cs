using System.Collections.Generic;

namespace tdpvp.skill
{
    /// <summary>
    /// The skill types of the game tables, by id; a type names the skill class (namespace and
    /// class name) and its attributes as JSON.
    /// </summary>
    public class SkillTypeManager : BaseManager
    {
        public static SkillTypeManager instance = new SkillTypeManager();

        private Dictionary<int, SkillType> _skillTypes = new Dictionary<int, SkillType>();

        public override void SetDataFromJson(string key, string jsonData)
        {
            _skillTypes = CreateDataFromJson<SkillType>(key, jsonData);
        }

        /// <summary>
        /// Null for an unknown id.
        /// </summary>
        public SkillType getSkillType(int skillType)
        {
            SkillType type;
            _skillTypes.TryGetValue(skillType, out type);
            return type;
        }
    }
}
