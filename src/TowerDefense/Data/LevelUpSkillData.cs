/*
 * Skill upgrade entry decoded from a server ISFSObject: name, level, max level, cost, duration,
 * description and localized name. SpriteName is not read from the message.
 */
using System;
using Sfs2X.Entities.Data;
using TowerDefence.Network;
using UnityEngine;

namespace TowerDefense.Data
{
	public class LevelUpSkillData : BaseData
	{
		public string Name;
		public string Description;
		public string LocalizeName;
		public int Level;
		public int MaxLevel;
		public int Money;
		public string SpriteName;
		public float Duration;
	    public LevelUpSkillData() {}

	    public LevelUpSkillData(ISFSObject data) : base(data) {}

		public override void FromSFFObject(ISFSObject obj)
		{
            Name = obj.GetUtfString(ParamId.name);
            Level = obj.GetInt(ParamId.level);
            MaxLevel = obj.GetInt(ParamId.maxLevel);
            // The server's cost key is stored in Money.
            Money = obj.GetInt(ParamId.cost);
            Duration = obj.GetFloat(ParamId.duration);
		    Description = obj.GetUtfString(ParamId.desc);
		    LocalizeName = obj.GetUtfString(ParamId.localizeName);
		}

		public override ISFSObject ToSFSObject()
		{
			throw new NotImplementedException();
		}
	}
}
