/*
 * A mage soldier that fires pooled bolts after a per-level delay, plays skills from BulletData
 * through animations and delayed effects, and swaps its Spine controller and skeleton when its
 * spec changes. PlaySkill first halts movement and kills any pending attack tween, so a skill
 * cancels a bolt that is still waiting to fire. Attack builds that tween, and GetBullet picks the
 * projectile from the spec level and the shared class value. UpdateSoldier looks up the owning
 * tower to build the folder the Spine assets load from.
 */
using TowerDefense;
using TowerDefense.Data;
using UnityEngine;
using DG.Tweening;

public class MageSoldier : BaseSoldier
{
    /// <summary>
    /// Overridden with an empty body, so this class adds no setup of its own at this step.
    /// </summary>
    protected override void Init()
    {

    }
    public override void PlaySkill(TowerDefense.Data.BulletData bulletData)
    {
        base.PlaySkill(bulletData);
        StopMove();
        // Clears a queued attack trigger and the walk flag, so the animator does not switch from
        // the skill clip to a regular attack or walk.
        _animator.ResetTrigger("attack");
        _animator.SetBool("walk", false);
        // Kill(false) stops the tween without completing it, so a bolt whose delay has not yet
        // elapsed is never fired.
        if (attackTween != null)
        {
            attackTween.Kill(false);
        }
        // Skills are handled in array order. A name that matches no case does nothing.
        if (bulletData.Skills != null && bulletData.Skills.Length > 0)
        {
            for (int i = 0; i < bulletData.Skills.Length; i++)
            {
                switch (bulletData.Skills[i].Name)
                {
                    case "TearAmor":
                        // TearAmor plays at once, with no animation, from the bullet appear
                        // position.
                        SkillUtils.PlaySkill(gameObject, bulletData, bulletData.Skills[i], GetBulletAppearPos());
                        break;
                    case "DeathRay":
                        // Cases that use DelayThenPlaySkill restart an attack clip at its first
                        // frame and hand the skill over with a 0.5 s delay.
                        _animator.Play("Attack", -1, 0);
                        DelayThenPlaySkill(0.5f, bulletData, bulletData.Skills[i], true);
                        break;
                    case "Teleport":
                        _animator.Play("Attack1",-1,0);
                        DelayThenPlaySkill(0.5f, bulletData, bulletData.Skills[i], true);
                        break;
                    case "TotemWeakness":
                    case "TotemSpirit":
                        _animator.Play("Attack1",-1,0);
                        DelayThenPlaySkill(0.5f, bulletData, bulletData.Skills[i], true);
                        break;
                    case "Twister":
                        // Twister only restarts the animation; no effect is started from here.
                        _animator.Play("Attack1", -1, 0);
                        break;
                    case "CriticalMass":
                        _animator.Play("Attack", -1, 0);
                        DelayThenPlaySkill(0.5f, bulletData, bulletData.Skills[i], true);
                        break;
                    case "EldritchDoom":
                        _animator.Play("Attack", -1, 0);
                        DelayThenPlaySkill(0.5f, bulletData, bulletData.Skills[i], true);
                        break;
                    case "WardOfDisruption":
                        _animator.Play("Attack", -1, 0);
                        DelayThenPlaySkill(0.5f, bulletData, bulletData.Skills[i], true);
                        break;
                }
            }
        }
    }

    public override void Attack()
    {
        base.Attack();
        // The bolt spawns after DelayBullet[currentLevel - 1] seconds, so currentLevel is 1-based
        // and must fall within DelayBullet. Flight time is distance divided by bulletSpeed: 3
        // units at speed 6 gives 0.5 s. The sequence is stored in attackTween so that PlaySkill
        // can kill it.
        attackTween = DOTween.Sequence()
                             .AppendInterval(DelayBullet[currentLevel - 1])
                             .AppendCallback(() =>
                             {
                                 BaseBullet bullet = GetBullet();
                                 bullet.transform.position = GetBulletAppearPos();
                                 // The target position is read inside the callback, so the shot
                                 // aims at where the target is when the delay ends, not when
                                 // Attack was called.
                                 bullet.FireTo(Vector3.Distance(GetBulletAppearPos(), _targetBlocked.GetBulletReceivePos()) / SoldierSpec.bulletSpeed, _targetBlocked.GetBulletReceivePos(), _targetBlocked);
                             });


    }

    public override BaseBullet GetBullet()
    {
        // Levels 1 and 2 share a bolt type. MyClass 1 selects the first variant and any other
        // value selects the second. A level outside 1 to 4 returns null.
        switch (SoldierSpec.level)
        {
            case 1:
            case 2:
                if (TowerDefense.Data.ShareData.MyClass == 1)
                {
                    return BulletPool.Instance.GetBullet(BaseBullet.Type.MAGE_BOLT_C1);
                }
                return BulletPool.Instance.GetBullet(BaseBullet.Type.MAGE_BOLT_C2);
            case 3:
                if (TowerDefense.Data.ShareData.MyClass == 1)
                {
                    return BulletPool.Instance.GetBullet(BaseBullet.Type.DEATH_RAY);
                }
                return BulletPool.Instance.GetBullet(BaseBullet.Type.RED_WIZARD);
            case 4:
                if (TowerDefense.Data.ShareData.MyClass == 1)
                {
                    return BulletPool.Instance.GetBullet(BaseBullet.Type.AXE);
                }
                return BulletPool.Instance.GetBullet(BaseBullet.Type.BRAN_MAGE);
        }
        return null;
    }
    public override void UpdateSoldier(SoliderSpecification soldierSpec)
    {
        base.UpdateSoldier(soldierSpec);
        TowerDefense.Unit.BaseTower ownerTower = CampaignScene.Instance.GetTower(OwnerId);
        // If the owner tower is not found, only the base update runs and the current visuals stay.
        if (ownerTower != null)
        {
            TowerDefense.Data.TowerData towerData = ownerTower.TowerData;
            // Levels 1 and 2 use the Level1 folder, and level 3 and above use Level3. Only Level3
            // folders add the tower's supLevel as a suffix. For example, level 4 on a tower of
            // type 6 with supLevel 2 gives Level3 and the folder CLASS2 + MAGE + "2".
            int level = soldierSpec.level < 3 ? 1 : 3;
            string levelSpec = level == 1 ? string.Empty : towerData.TowerSpec.supLevel.ToString();
            string rank = towerData.Type < 5 ? Const.CLASS1 : Const.CLASS2;
            GetComponent<Animator>().runtimeAnimatorController = ResourceManager.GetCommonAsset<RuntimeAnimatorController>(Utils.CreatePath(ResourceManager.PathSpineSoldier, "Level" + level, rank + Const.MAGE + levelSpec, Const.SPINE_CONTROLLER_LOWER_CASE + ".overrideController"));
            GetComponent<Spine.Unity.SkeletonAnimator>().skeletonDataAsset = ResourceManager.GetCommonAsset<Spine.Unity.SkeletonDataAsset>(Utils.CreatePath(ResourceManager.PathSpineSoldier, "Level" + level, rank + Const.MAGE + levelSpec, Const.SPINE_SKELETON_DATA + ".asset"));
            // The controller and skeleton load from the same folder, and Initialize(true) rebuilds
            // the skeleton so the newly assigned data asset is used.
            GetComponent<Spine.Unity.SkeletonAnimator>().Initialize(true);
        }
    }
}
