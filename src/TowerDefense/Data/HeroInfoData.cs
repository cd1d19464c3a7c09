/*
 * Hero record read from a server ISFSObject, with a local countdown for its training.
 * FromSFFObject fills the fields, parsing bonus stats through ExtrackStatBonus and skill upgrades
 * from a JSON string. Setting TrainingRemainTime records the receipt time. GetTrainingState,
 * GetTrainingRemainTime and CalculateGemCost all measure against that stamp.
 */
using System;
using Sfs2X.Entities.Data;
using TowerDefence.Network;
using UnityEngine;

namespace TowerDefense.Data
{
    /// <summary>
    /// Element type that JsonHelper builds from the skillUpgrades JSON string.
    /// </summary>
    [Serializable]
    public class HeroSkillData
    {
        public int skill;
        public int level;
        public string name;
        public string desc;
    }
	public class HeroInfoData : BaseData 
	{
        public string name;
        public int heroId;
        public int userId;
        public int heroType;
        public int heroLevel;
        public int classType;
        public StatBonus heroBonus;
        public int skillPoints;
        public HeroSkillData[] SkillData;
        public int exp;
	    public int training;
	    public float _trainingRemainTime;
	    /// <summary>
	    /// Realtime clock value taken when TrainingRemainTime was last set.
	    /// </summary>
	    float timeReceiveMessage;
        public SoliderSpecification spec;
        public int SiblingIndex;
        
		public HeroInfoData() { }

		/// <summary>
		/// Calls FromSFFObject directly instead of handing the data to a base constructor.
		/// </summary>
		public HeroInfoData(ISFSObject objectData)
		{
            FromSFFObject(objectData);
		}

        public float TrainingRemainTime
	    {
	        get
	        {
	            return _trainingRemainTime;
	        }
	        set
	        {
	            timeReceiveMessage = Time.realtimeSinceStartup;
	            _trainingRemainTime = value;
	        }
	    }

	    public override ISFSObject ToSFSObject()
		{
			throw new NotImplementedException ();
		}

		public override void FromSFFObject(ISFSObject obj)
		{
            name = obj.GetUtfString(ParamId.name);
            heroId = obj.GetInt(ParamId.heroId);
            heroType = obj.GetInt(ParamId.heroType);
            heroLevel = obj.GetInt(ParamId.level);
            classType = obj.GetInt(ParamId.heroClass);
            heroBonus = ExtrackStatBonus(obj.GetUtfString(ParamId.bonusStats));
            skillPoints = obj.GetInt(ParamId.skillPoints);
            SkillData = JsonHelper.GetJsonArray<HeroSkillData>(obj.GetUtfString(ParamId.skillUpgrades));
            exp = obj.GetInt(ParamId.exp);
            training = obj.GetInt(ParamId.training);
            // The server sends milliseconds, so 30000 becomes 30 seconds. Assigning through the
            // property restarts the local countdown.
            TrainingRemainTime = obj.GetLong(ParamId.trainingTime)/1000f;
            var soldierSpec = obj.GetSFSObject(ParamId.soldierSpec);
            spec = new SoliderSpecification(soldierSpec);
        }

		public TrainingState GetTrainingState()
		{
			if (training == 0)
				return TrainingState.IDLE;
			// A nonzero training value means training has started. It counts as running while the
			// stored seconds exceed the time elapsed since receipt.
			return TrainingRemainTime > Time.realtimeSinceStartup - timeReceiveMessage
				? TrainingState.TRAINING
				: TrainingState.COMPLETETRAINING;
		}

		public float GetTrainingRemainTime()
		{
		    return TrainingRemainTime - (Time.realtimeSinceStartup - timeReceiveMessage);
		}

		public int CalculateGemCost()
		{
			float minutes = GetTrainingRemainTime()/60f;
			// Cost is ceil(1000 × 0.1m / (150 + 0.1m)) for m minutes left. Example: 60 minutes
			// gives 6/156 × 1000 ≈ 38.5, rounded up to 39. The cost stays below 1000 however long
			// the wait.
			return Mathf.CeilToInt(0.1f * minutes/(150 + 0.1f *minutes) * 1000);
		}
	}
}
