/*
 * Activated skill parameters decoded from a server ISFSObject, carried inside BulletData.Skills.
 * FromSFFObject reads scalar settings, an optional array of target ids, an optional list of target
 * positions and path-following values.
 */
using System;
using Sfs2X.Entities.Data;
using TowerDefence.Network;
using UnityEngine;

namespace TowerDefense.Data
{
	[Serializable]
	public class SkillData : BaseData
	{
		public string Name;
		public float Duaration;
		public float AffectDuration;
		public float Range;
		public int NumOfMiniBomb;
		public float MiniBombDistance;
		public int NumOfBullet;

		public int[] Targets;
	    public System.Collections.Generic.List<Vector3> TargetsPos;
		public int PathId;
		public int NextPointId;
		public bool IsRevertPath;
		public float MoveSpeed;

		public SkillData() { }

		public SkillData(ISFSObject data) : base(data) { }

		public override ISFSObject ToSFSObject()
		{
			throw new NotImplementedException();
		}

		public override void FromSFFObject(ISFSObject obj)
		{
		    Name = obj.GetUtfString(ParamId.name);
		    Duaration = obj.GetFloat(ParamId.duration);
		    AffectDuration = obj.GetFloat(ParamId.affectDuration);
		    Range = obj.GetFloat(ParamId.range);
		    NumOfMiniBomb = obj.GetInt(ParamId.numOfMiniBomb);
		    MiniBombDistance = obj.GetFloat(ParamId.miniBombDistance);
		    NumOfBullet = obj.GetInt(ParamId.numOfBullets);

            // Targets is filled only for a non-empty array. Otherwise it keeps its previous value,
            // which is null on a fresh object.
            var targetsRaw = obj.GetSFSArray(ParamId.skillTargets);
		    if (targetsRaw != null && targetsRaw.Size() > 0)
		    {
		        Targets = new int[targetsRaw.Size()];
		        for (var i = 0; i < targetsRaw.Size(); i++)
		        {
		            // Unboxing with (int) requires each element to be a boxed int; any other
		            // element type throws InvalidCastException.
		            Targets[i] = (int)targetsRaw.GetElementAt(i);
		        }
		    }

		    var targetsPos = obj.GetSFSArray(ParamId.skillPositions);
		    // Unlike Targets, TargetsPos is always a new list, and it stays empty when positions
		    // are missing.
		    TargetsPos = new System.Collections.Generic.List<Vector3>();
		    if (targetsPos != null && targetsPos.Size() > 0)
		    {
		        for (var i = 0; i < targetsPos.Size(); i++)
		        {
                    // Each element must be an ISFSObject whose coordinates GetVector3 can read.
                    var rawData = (ISFSObject)targetsPos.GetElementAt(i);
                    TargetsPos.Add(GetVector3(rawData));
		        }
            }
		    PathId = obj.GetInt(ParamId.pathId);
		    IsRevertPath = obj.GetBool(ParamId.moveRevert);
		    NextPointId = obj.GetInt(ParamId.nextPointId);
		    MoveSpeed = obj.GetFloat(ParamId.moveSpeed);
		}
	}
}
