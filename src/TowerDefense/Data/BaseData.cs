using System.Collections.Generic;
using Sfs2X.Entities.Data;
using TowerDefence.Network;
using UnityEngine;

namespace TowerDefense.Data
{
    /// <summary>Data read from and written to the server's objects.</summary>
    public class BaseData
    {
        /// <summary>
        /// Where a hero's or a minion's training stands.
        /// </summary>
        public enum TrainingState
        {
            IDLE,
            TRAINING,
            WAIT_COMPLETE,
            /// <summary>The name the data classes use for WAIT_COMPLETE.</summary>
            COMPLETETRAINING = WAIT_COMPLETE
        }

        public BaseData() { }

        public BaseData(ISFSObject data)
        {
            FromSFFObject(data);
        }

        public virtual void FromSFFObject(ISFSObject obj) { }

        public virtual ISFSObject ToSFSObject()
        {
            return new SFSObject();
        }

        /// <summary>
        /// One T read from each object of the array; an absent array gives an empty list.
        /// </summary>
        public static List<T> GetArrayObject<T>(ISFSArray array) where T : BaseData, new()
        {
            List<T> result = new List<T>();
            if (array == null)
            {
                return result;
            }
            for (int i = 0; i < array.Size(); i++)
            {
                T item = new T();
                item.FromSFFObject(array.GetSFSObject(i));
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// The position in the object's x and y; z is 0.
        /// </summary>
        public static Vector3 GetVector3(ISFSObject obj)
        {
            return new Vector3(obj.GetFloat(ParamId.xPos), obj.GetFloat(ParamId.yPos));
        }

        /// <summary>
        /// Reads a bonus as the server writes it: "hp,armor,resistance,damage,maxDamage", damage
        /// being the least damage. An empty text is no bonus.
        /// </summary>
        public static StatBonus ExtrackStatBonus(string bonusStats)
        {
            StatBonus bonus = new StatBonus();
            if (string.IsNullOrEmpty(bonusStats))
            {
                return bonus;
            }
            string[] values = bonusStats.Split(',');
            bonus.hp = int.Parse(values[0]);
            bonus.armor = int.Parse(values[1]);
            bonus.minDamage = int.Parse(values[3]);
            bonus.maxDamage = int.Parse(values[4]);
            return bonus;
        }
    }

    public static class SFSObjectExtension
    {
        /// <summary>
        /// See BaseData.GetVector3.
        /// </summary>
        public static Vector3 GetVector3(this ISFSObject obj)
        {
            return BaseData.GetVector3(obj);
        }
    }
}
