/*
 * Plain record of a shop soldier's icon name, name and level.
 */
using UnityEngine;

namespace TowerDefense.Data
{
	public class ShopSoldierItemData
	{
		public string IconName;
		public string Name;
		public int Level;
	}
}
