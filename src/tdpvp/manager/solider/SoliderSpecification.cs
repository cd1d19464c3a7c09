/*
 * Serializable stat sheet for one soldier spec, covering combat, movement, spawn, cost and display
 * values. toSFSObject copies every field into a new SmartFoxServer SFSObject under keys that match
 * the field names. clone makes an independent copy by a round trip through Unity's JsonUtility,
 * which reads and writes the public fields of this [Serializable] class.
 */
using Sfs2X.Entities.Data;
using System;
using UnityEngine;


namespace tdpvp.manager.solider
{
    [Serializable]
    public class SoliderSpecification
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
        public int maxDame;
        public string dameType;
        public float atkSpeed;
        public float bulletSpeed;
        public float moveSpeed;
        public string moveType;
        public float range;
        public float spawn;
        public string specialSkill;
        public int unitPerSpawn;
        public int coin;
        public int classify;
        public string prefabUrl;
        public string icon;

        public SoliderSpecification()
        {
        }

        /// <summary>
        /// Strings go in with PutUtfString and floats with PutFloat, so a reader must use the
        /// matching typed getter for each key.
        /// </summary>
        public ISFSObject toSFSObject()
        {
            ISFSObject res = new SFSObject();
            res.PutInt("soliderSpecId",soliderSpecId);
            res.PutInt("soliderType", soliderType);
            res.PutInt("level", level);
            res.PutUtfString("name", name);
            res.PutInt("hp", hp);
            res.PutInt("live", live);
            res.PutInt("amor", amor);
            res.PutInt("resistance", resistance);
            res.PutInt("dame", dame);
            res.PutInt("maxDame", maxDame);
            res.PutUtfString("dameType", dameType);
            res.PutFloat("atkSpeed", atkSpeed);
            res.PutFloat("bulletSpeed", bulletSpeed);
            res.PutFloat("moveSpeed", moveSpeed);
            res.PutUtfString("moveType", moveType);
            res.PutFloat("range", range);
            res.PutFloat("spawn", spawn);
            res.PutUtfString("specialSkill", specialSkill);
            res.PutInt("unitPerSpawn", unitPerSpawn);
            res.PutInt("coin", coin);
            res.PutFloat("bulletSpeed", bulletSpeed);
            res.PutInt("classify", classify);
            res.PutUtfString("prefabUrl", prefabUrl);
            res.PutUtfString("icon", icon);

            return res;
        }

        public void fromSFFObject(ISFSObject obj)
        {

        }

        /// <summary>
        /// Round-trips through JSON so the result is a separate instance; every field is a number
        /// or a string, so the copy shares nothing mutable with the source.
        /// </summary>
        public SoliderSpecification clone()
        {
            return JsonUtility.FromJson<SoliderSpecification>(JsonUtility.ToJson(this));
        }
        
    }

    
    
}
