/*
 * Runtime state of one placed tower, read from a server SFSObject. It covers the id, type, owner,
 * soldier limit, build and camp positions, the current spec, the specs it can level up to, its
 * skills and, when sent, a soldier spec. GetListSkillCanUpdate filters the skills down to those
 * that can be raised.
 */
using TowerDefence.Network;
using static SkillUtils;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using TowerDefence.Entities;
using TowerDefence.Constant;
using TowerDefence.Interface;
using UnityEngine;

namespace TowerDefense.Data
{
    public class TowerData : BaseData
    {
        public int Id;
        public int Type;
        public int LimitSoldiers;
        public Vector3 BuildPos;
        public int OwnerId;
        public Vector3 CampPos;
        public TowerSpecification TowerSpec;
        public List<TowerSpecification> LevelUpSpecs;
        public List<LevelUpSkillData> ListSkills;
        public SoliderSpecification SoldierSpec;

        public float bound;

        public TowerData(ISFSObject data): base(data)
        {
            
        }

        public override void FromSFFObject(ISFSObject data)
        {
            Id = data.GetInt(ParamId.entityId);
            Type = data.GetInt(ParamId.towerType);
            LimitSoldiers = data.GetInt(ParamId.limitSoldiers);
            BuildPos = GetVector3(data);
            OwnerId = data.GetInt(ParamId.ownerId);
            // The camp position uses only x and y; the two-argument Vector3 constructor leaves z
            // at 0.
            CampPos = new Vector3(data.GetFloat(ParamId.campx), data.GetFloat(ParamId.campy));
            TowerSpec = new TowerSpecification(data.GetSFSObject(ParamId.towerSpec));
            LevelUpSpecs = GetArrayObject<TowerSpecification>(data.GetSFSArray(ParamId.towersLvUp));
            ListSkills = GetArrayObject<LevelUpSkillData>(data.GetSFSArray(ParamId.skillsData));
            // A missing soldier spec object leaves SoldierSpec null rather than empty, so callers
            // must check for null on towers without soldiers.
            ISFSObject solider = data.GetSFSObject(ParamId.soldierSpec);
            SoldierSpec = solider == null ? null : new SoliderSpecification(solider);
            bound = data.GetFloat(ParamId.bounding);
        }

        /// <summary>
        /// Needs ListSkills to have been filled by FromSFFObject. Returns a new list, so changes to
        /// it do not touch ListSkills.
        /// </summary>
        public List<LevelUpSkillData> GetListSkillCanUpdate()
        {
            List<LevelUpSkillData> listSkill = new List<LevelUpSkillData>();
            foreach (LevelUpSkillData skill in ListSkills)
            {
                // A skill with MaxLevel 1 cannot be raised and is skipped. For example, a MaxLevel
                // of 3 is kept and a MaxLevel of 1 is dropped.
                if (skill.MaxLevel > 1)
                {
                    listSkill.Add(skill);
                }
            }
            return listSkill;
        }
    }
}
