/*
 * Bullet message exchanged with the server. FromSFFObject reads the entity and target ids, the
 * target position, the duration and the activated skills. ToSFSObject writes back everything
 * except the skills, and sends only x and y of the position.
 */
using System;
using System.Linq;
using Sfs2X.Entities.Data;
using TowerDefence.Network;
using UnityEngine;

namespace TowerDefense.Data
{
	[Serializable]
	public class BulletData : BaseData
	{
	    public int EntityId;
		public int TargetId;
		public Vector3 targetPos;
		public float Duaration;
		public SkillData[] Skills;

		public BulletData(ISFSObject data) : base(data) {}

		public override ISFSObject ToSFSObject()
		{
		    var data = new SFSObject();
		    data.PutInt(ParamId.entityId, EntityId);
		    data.PutInt(ParamId.targetId, TargetId);
		    data.PutFloat(ParamId.xPos, targetPos.x);
		    data.PutFloat(ParamId.yPos, targetPos.y);
		    data.PutFloat(ParamId.duration, Duaration);

            return data;
		}

		public override void FromSFFObject (ISFSObject obj)
		{
		    EntityId = obj.GetInt(ParamId.entityId);
		    TargetId = obj.GetInt(ParamId.targetId);
		    targetPos = GetVector3(obj);
		    Duaration = obj.GetFloat(ParamId.duration);  
			// Each element of the SFS array is converted to SkillData by GetArrayObject and then
			// copied into an array.
			Skills = GetArrayObject<SkillData>(obj.GetSFSArray(ParamId.skillsActived)).ToArray();
		}
	}
}
