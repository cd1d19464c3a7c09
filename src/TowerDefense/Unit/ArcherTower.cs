/*
 * Archer tower. It picks an arrow by tower level, fires it half a second after the attack
 * animation is triggered, and plays random shot and hit sounds. Skills other than MultiShoot are
 * handed to SkillUtils instead. SetLevel refreshes the sprite and soldier animation for the archer
 * type.
 */
using UnityEngine;
using System.Collections;
using TowerDefense.Data;
using TowerDefence.Constant;
using DG.Tweening;
using Spine;

namespace TowerDefense.Unit
{
    public class ArcherTower : BaseTower
    {
        /// <summary>
        /// Runs as a coroutine started by BaseTower.ShootTarget. After delayTime it builds a 0.5 s
        /// DOTween sequence and triggers the attack animation at once, so the arrow spawns 0.5 s
        /// after the animation starts. The target is looked up inside the callback, so if the
        /// soldier is gone by then, the stored targetPos is used instead.
        /// </summary>
        protected override IEnumerator Fire(BulletData bulletData, SkillData skill, float delayTime = 0)
        {
            yield return new WaitForSeconds(delayTime);
            DOTween.Sequence()
                .AppendInterval(0.5f)
                .AppendCallback(() =>
                {
                    BaseSoldier soldier = CampaignScene.Instance.GetSoldier(bulletData.TargetId);
                    BaseBullet arrow;
                    // MultiShoot is handled like a plain shot here, so it uses the level arrow
                    // rather than a skill bullet.
                    if (skill == null || skill.Name.Equals("MultiShoot"))
                    {
                        arrow = GetBullet(string.Empty);
                        // The property yields shot1 or shot2 on each call, and the single-play
                        // check works per name. So the two variants can overlap, while a repeat of
                        // the same variant is skipped.
                        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_ARCHER_SHOOT);
						if (arrow != null)
						arrow.OnBulletFireComplete = () => {
							SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_ARCHER_HIT);
						};
                    }
                    else
                    {
                        arrow = SkillUtils.PlaySkill(gameObject, bulletData, skill, GetBulletAppearPos());
                    }

                    if (arrow != null)
                    {
                        arrow.transform.rotation = Quaternion.Euler(Vector3.forward * 90);
                        arrow.transform.position = GetBulletAppearPos();
                        // The flight time is whatever remains of the server duration after
                        // delayTime. With a living target the arrow heads for its receive point
                        // and carries the target object; otherwise it flies to the recorded
                        // position with no target.
                        arrow.FireTo(bulletData.Duaration - delayTime, soldier == null ? bulletData.targetPos : soldier.GetBulletReceivePos(), soldier == null ? null : soldier.GetComponent<AliveObject>());
                    }
                });
            TowerSoldier.SetTrigger("attack");
        }

        /// <summary>
        /// Chooses by the Level stored by SetLevel and ignores skillName: level 1 or 2 gives a
        /// plain arrow, 3 a fire arrow, 4 a long bow. Any other level returns null, so no arrow is
        /// fired, though the shot sound still plays. UpdateTower passes level + supLevel - 1, so
        /// spec level 3 with supLevel 2 gives 4, the long bow.
        /// </summary>
        public override BaseBullet GetBullet(string skillName)
        {
            if (Level == 1 || Level == 2)
            {
                return BulletPool.Instance.GetBullet(BaseBullet.Type.ARROW);
            }
            else if (Level == 3)
            {
                return BulletPool.Instance.GetBullet(BaseBullet.Type.ARROW_FIRE_ARCHER);
            }
            else if (Level == 4)
            {
                return BulletPool.Instance.GetBullet(BaseBullet.Type.ARROW_LONG_BOW);
            }

            return null;
        }

        /// <summary>
        /// base.SetLevel must run first, because UpdateTowerImage positions the soldier using the
        /// Level it stores.
        /// </summary>
        public override void SetLevel(int level)
        {
            base.SetLevel(level);
            UpdateTowerImage(Const.ARCHER, TowerData.TowerSpec.level, TowerData.TowerSpec.supLevel, TowerData.Type);
        }
    }
}
