/*
 * Serializable stat sheet for one tower spec, with cost, damage, attack speed, range, soldier
 * limit, skills and display text. toSFSObject packs all of it into a SmartFoxServer object, and
 * clone copies it through Unity's JsonUtility.
 */
using Sfs2X.Entities.Data;
using System;

namespace tdpvp.manager.tower
{
    [Serializable]
    public class TowerSpecification
    {
        public int towerSpecId;
        public int towerType;
        public int level;
        public int supLevel;
        public string name;
        public string localizeName;
        public int hp;

        public int cost;
        public int dame;
        public int maxDame;

        public string dameType;
        public float atkSpeed;
        public float bulletSpeed;
        public float range;
        public int limitSoldiers;
        public string skills;
        public string image;
        public string description;

        public TowerSpecification()
        {
        }

        /// <summary>
        /// The JSON round trip yields a separate instance; all fields are numbers or strings, so
        /// the copy shares nothing mutable with the source.
        /// </summary>
        public TowerSpecification clone()
        {
            return UnityEngine.JsonUtility.FromJson<TowerSpecification>(UnityEngine.JsonUtility.ToJson(this));
        }

        /// <summary>
        /// Several keys differ from the field names: localizeName goes under lcName, limitSoldiers
        /// under limitSol, skills under towerSkills, image under towerImage, supLevel under
        /// towerSupLevel and description under desc. A reader must use these keys.
        /// </summary>
        public ISFSObject toSFSObject()
        {
            ISFSObject res = new SFSObject();
            res.PutInt("towerSpecId", towerSpecId);
            res.PutInt("towerType", towerType);
            res.PutInt("level", level);
            res.PutUtfString("name", name);
            res.PutUtfString("lcName", localizeName);
            res.PutInt("hp", hp);
            res.PutInt("cost", cost);
            res.PutInt("dame", dame);
            res.PutInt("maxDame", maxDame);
            res.PutUtfString("dameType", dameType);
            res.PutFloat("atkSpeed", atkSpeed);
            res.PutFloat("bulletSpeed", bulletSpeed);
            res.PutFloat("range", range);
            res.PutInt("limitSol", limitSoldiers);
            res.PutUtfString("towerSkills", skills);
            res.PutUtfString("towerImage", image);
            res.PutInt("towerSupLevel", supLevel);
            res.PutUtfString("desc", description);
            return res;
        }
    }
}
