/*
 * Cannon tower with two firing paths. For the CANNON_CHARCOA type at level 3, ShootTarget attacks
 * by itself: it faces the target and plays skill effects after half a second, and Fire only
 * yields. Every other case goes to the base class, and this class's Fire then sends a bullet
 * toward the target soldier. GetBullet picks the bullet type from Level and the player's nation
 * and attaches the sounds, and SetLevel chooses which sprite and soldier objects show.
 */
using System;
using System.Collections;
using Spine.Unity;
using DG.Tweening;
using TowerDefense.Data;
using UnityEngine;

namespace TowerDefense.Unit
{
    /// <summary>
    /// Tháp bắn đá
    /// Tiến hóa 2 lần => Pháo thăng thiên,  1 ,2 ,3 .
    /// Tiến hóa 2 lần => Thần công Vệ Thần  5 ,6 ,7 
    /// </summary>
    public class CannonTower : BaseTower
    {

        public override void ShootTarget(BulletData bulletData)
        {
            // At level 3 the CANNON_CHARCOA type attacks with skills instead of bullets; Fire
            // yields at once for this same case.
            if (TowerData.Type == (int)Const.TowerType.CANNON_CHARCOA && Level == 3)
            {
                FlipTowerToTarget(bulletData.targetPos);
                SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_FURNACE_BLAST);

                // The skills wait half a second, while the blast sound and the attack trigger fire
                // at once.
                DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
                {
                    // The flag stays true unless a skill is named FurnaceBlast; in that case a
                    // normal hit effect plays at the skills' point, 0.18 above the tower.
                    bool isHasSkill = true;
                    if (bulletData.Skills != null && bulletData.Skills.Length > 0)
                    {
                        for (int i = 0; i < bulletData.Skills.Length; i++)
                        {
                            MyDebug.Log("Play skill " + bulletData.Skills[i].Name);
                            if (bulletData.Skills[i].Name.Equals("FurnaceBlast"))
                            {
                                isHasSkill = false;
                            }
                            // Every skill plays, FurnaceBlast included; the flag only decides
                            // whether the extra normal hit is added.
                            SkillUtils.PlaySkill(gameObject, bulletData, bulletData.Skills[i], transform.position + Vector3.up * 0.18f);
                        }
                    }

                    if (isHasSkill)
                    {
                        GameObject normalHit = EffectPool.Instance.GetEffect(ResourceManager.MAN_OF_STONE_NORMAL);
                        // The effect is hidden once the length of its animator's current layer 0
                        // state has passed.
                        DOTween.Sequence().AppendInterval(normalHit.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length)
                            .AppendCallback(() =>
                            {
                                normalHit.SetActive(false);
                            });
                        normalHit.transform.position = transform.position + Vector3.up * 0.18f;
                    }
                });

                TowerSoldier.SetTrigger("attack");
            }
            else
            {
                base.ShootTarget(bulletData);
            }
        }

        protected override IEnumerator Fire(BulletData bulletData, SkillData skill, float delayTime = 0)
        {
                // Covers every case except CANNON_CHARCOA at level 3, which yields once because
                // ShootTarget handles it.
                if (TowerData.Type != (int)Const.TowerType.CANNON_CHARCOA || Level != 3)
                {
                // Types below ARROW_FAST fire at once and add an explosion effect at the bullet's
                // start point; the other types wait half a second.
                var delayAttack = TowerData.Type < (int)Const.TowerType.ARROW_FAST   ? 0f : 0.5f;
                DOTween.Sequence().AppendInterval(delayAttack).AppendCallback(() =>
                {
                    BaseBullet bullet;
                    // With no skill the bullet comes from GetBullet; with a skill, SkillUtils
                    // supplies it.
                    if (skill == null)
                    {
                        bullet = GetBullet(string.Empty);
                    }
                    else
                    {
                        bullet = SkillUtils.PlaySkill(gameObject, bulletData, skill, GetBulletAppearPos());
                    }

                    // The target is looked up when the delay ends; if it is gone, or no bullet
                    // came back, nothing is fired.
                    BaseSoldier target = CampaignScene.Instance.GetSoldier(bulletData.TargetId);
                    if (bullet != null && target != null)
                    {
                        bullet.transform.rotation = Quaternion.Euler(Vector3.forward * 0f);
                        bullet.transform.position = GetBulletAppearPos();
                        bullet.FireTo(bulletData.Duaration, target.GetBulletReceivePos(), target);

                        if (TowerData.Type < (int)Const.TowerType.ARROW_FAST)
                        {
                            GameObject explosionEffect =
                                EffectPool.Instance.GetEffect(ResourceManager.CANNON_EXPLOSION);
                            DOTween.Sequence()
                                .AppendInterval(explosionEffect.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0)
                                    .length)
                                .AppendCallback(() => { explosionEffect.SetActive(false); });
                            explosionEffect.transform.position = GetBulletAppearPos();
                        }
                    }
                });

                // The soldier's trigger is set at once, not after the delay: class 8 at level 4
                // uses attack1, the CHARCOA nation below level 3 uses attack2, and all others use
                // attack.
                if (ShareData.MyClass == 8 && Level == 4)
                    TowerSoldier.SetTrigger("attack1");
                else if(ShareData.MyClass == (int)PlayerDetail.Nation.CHARCOA &&  Level < 3)
                    TowerSoldier.SetTrigger("attack2");
                else
                    TowerSoldier.SetTrigger("attack");
            }else
            {
                yield return null;
            }
        }

        /// <summary>
        /// Levels 1 to 4 map to pooled bullet types. VIKING gets bombard, artillery, howitzer and
        /// battle mecha; other nations get stone for levels 1 to 3 and world tree at level 4.
        /// VIKING bullets play the bombard shot sound now and an explosion sound when the bullet
        /// completes; the stone sounds are used for the rest.
        /// </summary>
        public override BaseBullet GetBullet(string skillName)
        {
            BaseBullet res = null;
            switch (Level)
            {
                case 1:
                    res = ShareData.MyClass == (int) PlayerDetail.Nation.VIKING
                        ? BulletPool.Instance.GetBullet(BaseBullet.Type.BOMBARD)
                        : BulletPool.Instance.GetBullet(BaseBullet.Type.STONE); //Da bay  
                    break;
                case 2:
                    res = ShareData.MyClass == (int) PlayerDetail.Nation.VIKING
                        ? BulletPool.Instance.GetBullet(BaseBullet.Type.ARTILLERY)
                        : BulletPool.Instance.GetBullet(BaseBullet.Type.STONE); //Da bay
                    break;
                case 3:
                    res = ShareData.MyClass == (int) PlayerDetail.Nation.VIKING
                        ? BulletPool.Instance.GetBullet(BaseBullet.Type.HOWITZER)
                        : BulletPool.Instance.GetBullet(BaseBullet.Type.STONE);
                    break;
                case 4:
                    res = ShareData.MyClass == (int) PlayerDetail.Nation.VIKING
                        ? BulletPool.Instance.GetBullet(BaseBullet.Type.BATTLE_MECHA)
                        : BulletPool.Instance.GetBullet(BaseBullet.Type.WORLD_TREE);
                    break;
            }
            if (ShareData.MyClass == (int)PlayerDetail.Nation.VIKING && res != null)
            {
                SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_BOMBARD_SHOT);
                res.OnBulletFireComplete += () =>
                {
                    SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_BOMBARD_EXPLOSION);
                };
            }
            else
            {
                SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_STONE_CIRCLE_SHOT);
                res.OnBulletFireComplete += () =>
                {
                    SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_STONE_CIRCLE_EXPLOSION);
                };
            }

            return res;
        }

        public override void SetLevel(int level)
        {
            base.SetLevel(level);

            // Types below ARROW_FAST use the CLASS1 image folder and the rest use CLASS2; only
            // style3 builds this path.
            var towerPath = TowerData.Type < (int) Const.TowerType.ARROW_FAST  ? Const.CLASS1 : Const.CLASS2;
            // The evolution index is level plus supLevel minus 2: level 2 with supLevel 1 gives 1,
            // which is matched against the CanonType values.
            var nowType = TowerData.TowerSpec.level + TowerData.TowerSpec.supLevel - 2;
            switch (nowType)
            {
                case (int)Const.CanonType.style1:
                case (int)Const.CanonType.style2:
                    // For style1 and style2 the soldier shows only for types from ARROW_FAST up.
                    TowerSoldier.gameObject.SetActive(TowerData.Type >= (int) Const.TowerType.ARROW_FAST) ;
                    UpdateTowerImage(Const.CANNON,TowerData.TowerSpec.level,TowerData.TowerSpec.supLevel,TowerData.Type);
                    break;
                case (int)Const.CanonType.style3:
                    if (TowerData.Type < (int)Const.TowerType.ARROW_FAST)
                    {
                        // The file number is nowType + 1, so nowType 2 would load the cannon image
                        // numbered 3.
                        TowerImage.sprite =
                            ResourceManager.GetSpriteFromAsset(ResourceManager.PathTowerImage + towerPath +
                                                               Const.CANNON + (nowType + 1) + ".png");
                        TowerSoldier.gameObject.SetActive(false);
                    }
                    else
                    {
                        UpdateTowerImage(Const.CANNON,TowerData.TowerSpec.level,TowerData.TowerSpec.supLevel,TowerData.Type);
                    }
                    break;

                case (int)Const.CanonType.style4:
                    TowerSoldier.gameObject.SetActive(TowerData.Type >= (int)Const.TowerType.ARROW_FAST);
                    // style4 shows exactly one of the two objects: the soldier for ARROW_FAST and
                    // up, the image below it.
                    TowerImage.gameObject.SetActive(TowerData.Type < (int)Const.TowerType.ARROW_FAST);
                    UpdateTowerImage(Const.CANNON, TowerData.TowerSpec.level, TowerData.TowerSpec.supLevel, TowerData.Type);
                    break;
            }
            // The soldier's Spine skeleton animator is re-initialized after the objects are
            // switched, for every style.
            TowerSoldier.GetComponent<SkeletonAnimator>().Initialize(true);
        }
    }
}
