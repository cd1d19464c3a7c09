/*
 * Mage tower. Fire waits delayTime and sets the attack trigger, and half a second later spawns a
 * bullet toward the target soldier, or toward the recorded target position if the soldier is gone.
 * Plain shots and the armor-reducing skills use GetBullet, and that bullet tears the target's
 * armor when it completes. Other skills get their bullet from SkillUtils. GetBullet picks the
 * bullet type from Level and nation, and SetLevel refreshes the tower image.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using System;
using System.Collections;
using System.Collections.Generic;
using TowerDefense.Data;
using UnityEngine;

namespace TowerDefense.Unit
{
    /// <summary>
    /// Tháp Pháp sư 
    /// Tiến hóa 1
    /// Phao ma thuat  hinh dam? , Cung thu Thuc hinh dam? ,Lua dai bang, Giao Chien.Viking
    /// Tiến hóa
    /// Phao ma thuat => Thuat do, Sung Dai bang, Bua chien
    /// Cung Tho => Cung thuat toàn năng, Cung hỏa thần, Cung bóng đêm   
    /// 
    /// </summary>
    public class MageTower : BaseTower
    {
        protected override IEnumerator Fire(BulletData bulletData, SkillData skill, float delayTime)
        {
            yield return new WaitForSeconds(delayTime);

            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
            {
                BaseSoldier targetObj = CampaignScene.Instance.GetSoldier(bulletData.TargetId);
                BaseBullet bullet = null;
                // No skill, TearAmor and DecreaseArmor all fire the normal bolt with the
                // armor-tearing completion action.
                if (skill == null || skill.Name.Equals("TearAmor") || skill.Name.Equals("DecreaseArmor"))
                {
                    bullet = GetBullet(string.Empty);
                    SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_MAGE);
                    if (bullet != null)
                    bullet.OnBulletFireComplete = new Action(() =>
                    {
                        // targetObj was captured when the delay ended, and the null check covers a
                        // target that was missing at that time.
                        if (targetObj != null)
                        {
                            targetObj.TearArmor();
                        }
                    });
                }
                else
                {
                    bullet = SkillUtils.PlaySkill(gameObject, bulletData, skill,
                        GetBulletAppearPos());
                    Debug.Log(bullet == null);
                }

                if (bullet != null)
                {
                    bullet.transform.position = GetBulletAppearPos();
                    // The flight time is the bullet duration minus the wait already spent, so 1.5
                    // - 0.3 gives a 1.2 second flight.
                    bullet.FireTo(bulletData.Duaration - delayTime, targetObj != null
                        ? targetObj.GetBulletReceivePos()
                        : bulletData.targetPos, targetObj);
                }
            });
            TowerSoldier.SetTrigger("attack");
        }

        public override BaseBullet GetBullet(string skillName)
        {
            // Levels 1 and 2 share a bolt. Non-VIKING nations use MAGE_BOLT_C2 at every level, and
            // levels outside 1 to 4 return null.
            switch (Level)
            {
                case 1:
                case 2:
                    return ShareData.MyClass == (int) PlayerDetail.Nation.VIKING
                                ? BulletPool.Instance.GetBullet(BaseBullet.Type.MAGE_BOLT_C1)
                                : BulletPool.Instance.GetBullet(BaseBullet.Type.MAGE_BOLT_C2);
                case 3:
                    return ShareData.MyClass == (int) PlayerDetail.Nation.VIKING
                                ? BulletPool.Instance.GetBullet(BaseBullet.Type.DEATH_RAY)
                                : BulletPool.Instance.GetBullet(BaseBullet.Type.MAGE_BOLT_C2);
                case 4:
                    return ShareData.MyClass == (int)PlayerDetail.Nation.VIKING
                                ? BulletPool.Instance.GetBullet(BaseBullet.Type.AXE)
                        : BulletPool.Instance.GetBullet(BaseBullet.Type.MAGE_BOLT_C2);
            }
            return null;
        }

        public override void SetLevel(int level)
        {
            base.SetLevel(level);
            UpdateTowerImage(Const.MAGE,TowerData.TowerSpec.level,TowerData.TowerSpec.supLevel,TowerData.Type);
        }
    }
}
