/*
 * Plain record of an enemy item's type, icon, prefab and drag flags.
 */
using UnityEngine;

namespace TowerDefense.Data
{
	public class EnemyItemData
	{
		public int Type;
		public string IconName;
		public string PrefabName;
		public bool IsDisable;
		public bool CanDrag;
		public bool CanDropAnyWhere;
	}
}
