/*
 * Serializable record of one skill type's descriptive fields; the class only stores them and has
 * no logic.
 */
using System;

namespace tdpvp.skill
{
    [Serializable]
    public class SkillType
    {
        public int skillType;
        public string name;
        public string localizeKeyName;
        public string attributes;
        public string className;
        public string packageName;
        public string description;

        public SkillType()
        {
        }
    }
}
