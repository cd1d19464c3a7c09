/*
 * Minion record read from a server ISFSObject, with a local training countdown. Setting
 * TrainingRemainTime stamps the realtime clock. The state, remaining-time and gem-cost methods
 * measure from that stamp, the same way HeroInfoData does.
 */
using System;
using Sfs2X.Entities.Data;
using TowerDefence.Network;
using UnityEngine;

namespace TowerDefense.Data
{
	public class MinionInfo : BaseData
	{
		public int minionId;
		public int minionClass;
		public int userId;
		public SoliderSpecification soldierSpec;
		public int minionLevel;
		public int training;
		private float _trainingRemainTime;
		/// <summary>
		/// Realtime clock value taken when TrainingRemainTime was last assigned.
		/// </summary>
		private float timeReceiveMessage;
		public StatBonus statBonus;

        public MinionInfo(ISFSObject objData) : base(objData)
        {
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
			throw new NotImplementedException();
		}

		public override void FromSFFObject(ISFSObject obj)
		{
			minionId = obj.GetInt(ParamId.minionId);
			minionClass = obj.GetInt(ParamId.minionClass);
			userId = obj.GetInt(ParamId.userId);
			soldierSpec = new SoliderSpecification(obj.GetSFSObject(ParamId.soldierSpec));
			minionLevel = obj.GetInt(ParamId.level);
			training = obj.GetInt(ParamId.training);
		    // Converts milliseconds to seconds. The setter also restarts the local countdown, so
		    // every decode resets it.
		    TrainingRemainTime = obj.GetLong(ParamId.trainingTime) / 1000f;
		    statBonus = ExtrackStatBonus(obj.GetUtfString(ParamId.bonusStats)); 
        }

		public TrainingState GetTrainingState()
		{
			if (training == 0)
				return TrainingState.IDLE;
			// Example: 120 s received and 50 s elapsed gives 120 > 50, so TRAINING. At 130 s
			// elapsed the result is COMPLETETRAINING.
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
			// Example: 10 minutes left gives 1/151 × 1000 ≈ 6.6, which rounds up to 7.
			return Mathf.CeilToInt(0.1f * minutes/(150 + 0.1f *minutes) * 1000);
		}
	}
}
