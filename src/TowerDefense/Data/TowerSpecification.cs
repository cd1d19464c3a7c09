/*
 * Stats and display data for one tower level, read from a server SFSObject. FromSFFObject treats
 * desc and localizeName as optional: it reads them only when their key is present, otherwise
 * leaving them unchanged. Every other key is read unconditionally.
 */
using TowerDefence.Network;
using Sfs2X.Entities.Data;
using TowerDefence.Interface;

namespace TowerDefense.Data
{
    public class TowerSpecification : BaseData
    {
        public int towerSpecId;
        public int towerType;
        public int level;
        public string name;
        public string localizeName;
        public string desc;
        public int cost;
        public int dame;
        public string dameType;
        public float atkSpeed;
        public float bulletSpeed;
        public float range;
        public string skills;
        public int supLevel;
        public string image;
        public int hp;

        /// <summary>
        /// Leaves every field at its default value, zero or null.
        /// </summary>
        public TowerSpecification()
        {
        }

        public TowerSpecification(ISFSObject data)
            : base(data)
        {
        }

        public override void FromSFFObject(ISFSObject data)
        {
            towerSpecId = data.GetInt(ParamId.towerSpecId);
            towerType = data.GetInt(ParamId.towerType);
            level = data.GetInt(ParamId.level);
            name = data.GetUtfString(ParamId.name);
            // When the key is absent the field keeps its value. For example, a freshly built spec
            // sent without a description keeps desc null.
            if (data.ContainsKey(ParamId.desc))
                desc = data.GetUtfString(ParamId.desc);
            if (data.ContainsKey(ParamId.localizeName))
                localizeName = data.GetUtfString(ParamId.localizeName);
            cost = data.GetInt(ParamId.cost);
            dame = data.GetInt(ParamId.dame);
            dameType = data.GetUtfString(ParamId.dameType);
            atkSpeed = data.GetFloat(ParamId.atkSpeed);
            bulletSpeed = data.GetFloat(ParamId.bulletSpeed);
            range = data.GetFloat(ParamId.range);
            // The skills value is a single string from the towerSkills key and is kept unparsed.
            // supLevel and image come from the tower-prefixed keys.
            skills = data.GetUtfString(ParamId.towerSkills);
            supLevel = data.GetInt(ParamId.towerSupLevel);
            image = data.GetUtfString(ParamId.towerImage);
            hp = data.GetInt(ParamId.hp);
        }
    }
}
