/*
 * Hero soul entry decoded from a server ISFSObject into a hero classification value and an amount.
 */
using System;
using Sfs2X.Entities.Data;
using TowerDefence.Network;

namespace TowerDefense.Data
{
	public class HeroSoulInfo : BaseData
	{
		public int heroClassify;
		public int amount;

		/// <summary>
		/// The parameterless form leaves both fields at zero.
		/// </summary>
		public HeroSoulInfo() {}
		public HeroSoulInfo(ISFSObject obj): base(obj){}

		public override ISFSObject ToSFSObject()
		{
			throw new NotImplementedException();
		}

		public override void FromSFFObject(ISFSObject obj)
		{
			heroClassify = obj.GetInt(ParamId.heroClassify);
			amount = obj.GetInt(ParamId.amount);
		}
	}
}
