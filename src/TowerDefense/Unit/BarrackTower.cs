/*
 * Barrack tower. Instead of firing bullets, ShootTarget walks every skill's target list and calls
 * Healing(-1) on each soldier still found in the scene. SetLevel refreshes the barrack sprite and
 * soldier animation.
 */
using DG.Tweening;
using UnityEngine;
using SmartFoxClientAPI.Data;
using TowerDefense.Data;
using TowerDefence.Constant;

namespace TowerDefense.Unit
{
    public class BarrackTower : BaseTower
    {
        /// <summary>
        /// Replaces the base behaviour completely, so there is no flip and no Fire coroutine.
        /// Skills without targets, and ids with no matching soldier, are skipped.
        /// </summary>
        public override void ShootTarget(BulletData bulletData)
        {
            if (bulletData.Skills != null && bulletData.Skills.Length > 0)
            {
                for (int i = 0; i < bulletData.Skills.Length; i++)
                {
                    if (bulletData.Skills[i].Targets != null)
                    {
                        for (int j = 0; j < bulletData.Skills[i].Targets.Length; j++)
                        {
                            var soldier = CampaignScene.Instance.GetSoldier(bulletData.Skills[i].Targets[j]);
                            if (soldier != null)
                            {
                                soldier.Healing(-1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same ordering as the other towers: Level is stored before the image update reads it.
        /// </summary>
        public override void SetLevel(int level)
        {
            base.SetLevel(level);
            UpdateTowerImage(Const.BARRACK, TowerData.TowerSpec.level, TowerData.TowerSpec.supLevel, TowerData.Type);
        }
    }
}
