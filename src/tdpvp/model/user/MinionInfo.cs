/*
 * Serializes one minion for the client, pulling the soldier spec and stats bonus from their
 * manager singletons, and supplies static training maths. trainingStartTime is in milliseconds on
 * the DateTime tick scale (Ticks / TicksPerMillisecond), because that is what the remaining-time
 * sum subtracts from it.
 */
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using System;
using tdpvp.manager.solider;
using UnityEngine;

namespace tdpvp.model.user
{
    public class MinionInfo
    {
        public int minionId;
        public int userId;
        public int soliderSpecId;
        public int minionClass;
        public int minionLevel;
        public int training;
        public long trainingStartTime;

        public MinionInfo()
        {
        }

        public ISFSObject toSFSObject()
        {
            ISFSObject minionData = new SFSObject();

            minionData.PutInt("minionId", minionId);
            minionData.PutSFSObject("soldierSpec", SoliderSpecificationManager.instance.getSpec(soliderSpecId, 0).toSFSObject());
            minionData.PutInt("minionClass", minionClass);
            minionData.PutInt("level", minionLevel);
            minionData.PutInt("training", training); //0 or 1
            minionData.PutLong("trainingTime", calucateTrainingTimeRemain(minionLevel, trainingStartTime));  //Time remain to the training session complete
            minionData.PutUtfString("bonusStats", SoliderStatsBonusManager.instance.getStatsBonus(soliderSpecId).getString());

            return minionData;
        }

        public static long calculateTrainingTime(int currentLevel)
        {
            // Minutes are 2 * 1.5^level rounded, then converted to ms: level 0 is 2 min (120000),
            // and level 3 is round(6.75) = 7 min (420000).
            return (long)(Mathf.Round(2.0f * Mathf.Pow(1.5f, currentLevel)) * 60 * 1000);
        }

        //Calculate the remain time
        public static long calucateTrainingTimeRemain(int currentLevel, long trainingStartTime)
        {
            // Subtracts the current time in milliseconds; the result goes negative once that passes the end
            // time.
            return trainingStartTime + calculateTrainingTime(currentLevel) - (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);
        }

        public static int calculateGemCost(long time)
        {
            float minutes = time / (60.0f * 1000.0f);

            // Gems are ceil(1000 * 0.1m / (150 + 0.1m)) for m minutes, a curve that rises toward
            // 1000; 60 minutes gives 6 / 156 * 1000 = 38.46, so 39.
            return (int)Mathf.Ceil(0.1f * minutes / (150 + 0.1f * minutes) * 1000.0f * 1.0f);
        }
    }
}
