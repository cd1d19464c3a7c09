/*
 * Unit stats for one soldier spec, exchanged with the server as an SFSObject. FromSFFObject reads
 * every field, but ToSFSObject writes back only the id, type, level and name. A round trip
 * therefore drops the combat and display stats.
 */
using TowerDefence.Network;
using TowerDefence.Entities;
using TowerDefence.Interface;
using Sfs2X.Entities.Data;
using System;
using TowerDefence.Constant;

namespace TowerDefense.Data
{
    /// <summary>
    /// Marked Serializable so its public fields can be serialized.
    /// </summary>
    [Serializable]
    public class SoliderSpecification : BaseData
    {
        public int soliderSpecId;
        public int soliderType;
        public int level;
        public string name;
        public int hp;
        public int live;
        public int amor;
        public int resistance;
        public int dame;
        public string dameType;
        public float atkSpeed;
        public float bulletSpeed;
        public float moveSpeed;
        public string moveType;
        public float range;
        public float spawn;
        public string specialSkill;
        public int unitPerSpawn;
        public string prefabUrl;
        public string icon;
        public int classify;

        /// <summary>
        /// Passes the data to BaseData; this class's own constructor sets no field.
        /// </summary>
        public SoliderSpecification(ISFSObject data)
            : base(data)
        {
        }

        /// <summary>
        /// Writes only the identifying fields: spec id, soldier type, level and name. Hp, damage,
        /// speeds, range, skill and asset paths are not included in the returned object.
        /// </summary>
        public override ISFSObject ToSFSObject()
        {
            ISFSObject returnValue = new SFSObject();

            returnValue.PutInt(ParamId.soliderSpecId, soliderSpecId);
            returnValue.PutInt(ParamId.soliderType, soliderType);
            returnValue.PutInt(ParamId.level, level);
            returnValue.PutUtfString(ParamId.name, name);
            return returnValue;
        }

        /// <summary>
        /// Reads each field by its ParamId key with the matching SFS getter. The sender must use
        /// the same value type for each key: int for the counts and stats, float for the speeds,
        /// range and spawn, and UTF string for the text fields.
        /// </summary>
        public override void FromSFFObject(ISFSObject obj)
        {
            soliderSpecId = obj.GetInt(ParamId.soliderSpecId);
            soliderType = obj.GetInt(ParamId.soliderType);
            level = obj.GetInt(ParamId.level);
            name = obj.GetUtfString(ParamId.name);
            hp = obj.GetInt(ParamId.hp);
            live = obj.GetInt(ParamId.live);
            amor = obj.GetInt(ParamId.amor);
            resistance = obj.GetInt(ParamId.resistance);
            dame = obj.GetInt(ParamId.dame);
            dameType = obj.GetUtfString(ParamId.dameType);
            // Attack, bullet and move speed, range and spawn are floats. Hp, live, armour,
            // resistance, damage, unit count and classify are ints.
            atkSpeed = obj.GetFloat(ParamId.atkSpeed);
            bulletSpeed = obj.GetFloat(ParamId.bulletSpeed);
            moveSpeed = obj.GetFloat(ParamId.moveSpeed);
            moveType = obj.GetUtfString(ParamId.moveType);
            range = obj.GetFloat(ParamId.range);
            spawn = obj.GetFloat(ParamId.spawn);
            specialSkill = obj.GetUtfString(ParamId.specialSkill);
            unitPerSpawn = obj.GetInt(ParamId.unitPerSpawn);
            prefabUrl = obj.GetUtfString(ParamId.prefabUrl);
            icon = obj.GetUtfString(ParamId.icon);
            classify = obj.GetInt(ParamId.classify);
        }
    }
}
