/*
 * Drives an archer unit's attacks, skill casts and skin. Attack waits a per-level delay, then
 * fires a pooled arrow at the blocked target. PlaySkill stops movement, cancels that pending shot,
 * plays a skill animation and passes each skill to DelayThenPlaySkill. UpdateSoldier swaps the
 * animator controller and Spine skeleton for assets chosen from the soldier level, the tower type
 * and the tower's supLevel. attackTween is shared state: Attack sets it and PlaySkill kills it, so
 * a skill cast discards any normal arrow still waiting to fire.
 */
using DG.Tweening;
using TowerDefense.Unit;
using UnityEngine;
using TowerDefense.Data;
using TowerDefense.Map;
using System;

public class ArcherSoldier : BaseSoldier
{
    protected override void Init()
    {
    }

    public override void PlaySkill(BulletData bulletData)
    {
        // Stopping movement and clearing the attack trigger and walk flag first keeps those
        // animations from overriding the skill animation started below.
        StopMove();

        _animator.ResetTrigger("attack");
        _animator.SetBool("walk", false);

        // Killing the pending sequence stops the delayed arrow from Attack firing alongside the
        // skill.
        if (attackTween != null)
        {
            attackTween.Kill();
        }
        if (bulletData.Skills != null && bulletData.Skills.Length > 0)
        {
            // Every listed skill is handled in turn, so two matching skills restart the animation
            // twice and schedule two delayed casts.
            for (int i = 0; i < bulletData.Skills.Length; i++)
            {
                switch (bulletData.Skills[i].Name)
                {
                    case "MultiShoot":
                        break;
                    case "BustArrows":
                        _animator.Play("Attack2", -1, 0); 
                        DelayThenPlaySkill(0.5f, bulletData, bulletData.Skills[i], true);
                        break;
                    case "SlumberArrows":
                        _animator.Play("Attack2", -1, 0);
                        DelayThenPlaySkill(0.5f, bulletData, bulletData.Skills[i], true);
                        break;
                    case "Crimson":
                        _animator.Play("Attack2", -1, 0); 
                        DelayThenPlaySkill(0.5f, bulletData, bulletData.Skills[i], true);
                        break;
                    case "HunterMark":
                        _animator.Play("Attack2", -1, 0); 
                        DelayThenPlaySkill(0.5f, bulletData, bulletData.Skills[i], true);
                        break;
                    case "PoisonArrows":
                        _animator.Play("Attack2", -1, 0); 
                        DelayThenPlaySkill(0.5f, bulletData, bulletData.Skills[i], true);
                        break;
                    case "WrathOfTheForest":
                        _animator.Play("Attack2", -1, 0); 
                        DelayThenPlaySkill(0.5f, bulletData, bulletData.Skills[i], true);
                        break;
                    case "Barrage":
                        // Barrage plays Attack1 and passes false, where the other animated skills
                        // use Attack2 and true.
                        _animator.Play("Attack1", -1, 0); 
                        DelayThenPlaySkill(0.5f, bulletData, bulletData.Skills[i], false);
                        break;
                }
            }
        }
    }

    public override BaseBullet GetBullet()
    {
        // Levels 1 and 2 share the plain arrow; any level outside 1 to 4 yields null.
        switch (SoldierSpec.level)
        {
            case 1:
            case 2:
                return BulletPool.Instance.GetBullet(BaseBullet.Type.ARROW);
            case 3:
                return BulletPool.Instance.GetBullet(BaseBullet.Type.ARROW_FIRE_ARCHER);
            case 4:
                return BulletPool.Instance.GetBullet(BaseBullet.Type.ARROW_LONG_BOW);
        }
        return null;
    }

    public override void Attack()
    {
        base.Attack();
        // DelayBullet is indexed from zero while currentLevel starts at 1, so level 1 reads
        // DelayBullet[0]. Flight time is distance over bulletSpeed: a target 3 units away at speed
        // 6 takes 0.5 s.
        attackTween = DOTween.Sequence().AppendInterval(DelayBullet[currentLevel - 1]).AppendCallback(() =>
        {
            BaseBullet bullet = GetBullet();

            bullet.transform.position = GetBulletAppearPos();
            bullet.FireTo(Vector3.Distance(GetBulletAppearPos(), _targetBlocked.GetBulletReceivePos()) / SoldierSpec.bulletSpeed, _targetBlocked.GetBulletReceivePos(), _targetBlocked);
        });
    }

    public override void UpdateSoldier(SoliderSpecification soldierSpec)
    {
        base.UpdateSoldier(soldierSpec);
        var towerEntity = CampaignScene.Instance.GetTower(OwnerId);
        if (towerEntity != null)
        {
            TowerData towerData = towerEntity.TowerData;

            // Levels 1 and 2 use folder Level1 with no supLevel suffix; level 3 or higher uses
            // Level3 plus the tower's supLevel. For example, level 4 with supLevel 2 gives Level3
            // and classPrefix + ARCHER + "2".
            int currentSkinColor = soldierSpec.level < 3 ? 1 : 3;
            var supLevel = currentSkinColor == 1 ? string.Empty : towerData.TowerSpec.supLevel.ToString();
            // Tower types below 5 take CLASS1 assets, all others CLASS2.
            string classPrefix = towerData.Type < 5 ? Const.CLASS1 : Const.CLASS2;
            GetComponent<Animator>().runtimeAnimatorController = ResourceManager.GetCommonAsset<RuntimeAnimatorController>(Utils.CreatePath(ResourceManager.PathSpineSoldier, "Level" + currentSkinColor, classPrefix + Const.ARCHER + supLevel
                    , Const.SPINE_CONTROLLER_LOWER_CASE + ".overrideController"));
            GetComponent<Spine.Unity.SkeletonAnimator>().skeletonDataAsset = ResourceManager.GetCommonAsset<Spine.Unity.SkeletonDataAsset>(Utils.CreatePath(ResourceManager.PathSpineSoldier, "Level" + currentSkinColor,
                classPrefix + Const.ARCHER + supLevel,
                Const.SPINE_SKELETON_DATA + ".asset"));
            // Passing true re-initializes the skeleton so the newly assigned data asset takes
            // effect.
            GetComponent<Spine.Unity.SkeletonAnimator>().Initialize(true);
        }
    }
}
