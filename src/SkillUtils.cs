/*
 * Turns a skill name into a pooled bullet plus the side effects of one cast. PlaySkill first asks
 * GetBulletBySkillName for a bullet, which is null for names without a projectile, then runs the
 * matching handler. Handlers either attach an OnBulletFireComplete callback, so sounds, pooled
 * effects and status changes happen at impact, or act at once. Other handlers start DOTween timers
 * keyed to the flight time (bulletData.Duaration) or the skill's Duaration. Targets are looked up
 * by id through CampaignScene, and pooled effects are hidden with SetActive(false) when their
 * timer ends.
 */
using UnityEngine;
using TowerDefense.Data;
using System;
using DG.Tweening;
using TowerDefense.Unit;

public class SkillUtils
{
    /// <summary>
    /// Returns the bullet from GetBulletBySkillName unchanged, null included. Names with no case
    /// below, such as WrathOfTheForest, Falconer, ThrowingAxes, DeathRay and Mortar, get only the
    /// bullet and the sounds set up there.
    /// </summary>
    public static BaseBullet PlaySkill(GameObject attacker, BulletData bulletData, SkillData skillData, Vector3 startFirePosition)
    {
        // Among handlers that take a bullet, only TearArmor checks it for null. BustArrows,
        // Crimson, HunterMark, PoisonArrows, CriticalMass, WardOfDisruption, EldritchDoom,
        // WasteDisposal and Debris each have a matching bullet case in GetBulletBySkillName.
        var bullet = GetBulletBySkillName(skillData.Name, bulletData);
        
        switch (skillData.Name)
        {
            case "BustArrows":
                BustArrow(bulletData, bullet);
                break;
            case "SlumberArrows":
                SlumberArrows(bulletData, skillData);
                break;
            case "Crimson":
                Crimson(bullet);
                break;
            case "HunterMark":
                HunterMark(bulletData, skillData, bullet);
                break;
            case "PoisonArrows":
                PoisionArrows(bulletData, skillData, bullet);
                break;
            case "Barrage":
                Barrage(bulletData, skillData, startFirePosition);
                break;
            case "ArterialStrike":
                ArterialStrike(bulletData, skillData);
                break;
            case "TearAmor":
                TearArmor(bulletData, bullet);
                break;
            case "Teleport":
                Teleport(bulletData, skillData);
                break;
            case "TotemWeakness":
                TotemWeakness(bulletData, skillData);
                break;
            case "TotemSpirit":
                TotemSpirit(bulletData, skillData);
                break;
            case "CriticalMass":
                CriticalMass(bulletData, bullet);
                break;
            case "WardOfDisruption":
                WardOfDisruption(skillData, bullet);
                break;
            case "EldritchDoom":
                EldritchDoom(bullet);
                break;
            case "WasteDisposal":
                WasteDisposal(attacker, bulletData, skillData, bullet);
                break;
            case "Debris":
                Debris(attacker, bulletData, skillData, bullet);
                break;
            case "FieryNut":
                FieryNut(skillData);
                break;
            case "FurnaceBlast":
                FurnaceBlast(attacker, startFirePosition);
                break;
            case "Clobber":
                Clobber(attacker, skillData, startFirePosition);
                break;
            // The curse is still applied by its timer even when GetBulletBySkillName returned null
            // because FieryNut was listed.
            case "SylyanCurse":
                SylyanCurse(bulletData);
                break;
            // Both dodge names share one handler that shows the dodge effect over the attacker.
            case "DodgeMeleeAtk":
                Dodge(attacker);
                break;
            case "DodgeRangeatk":
                Dodge(attacker);
                break;
            case "DoubleDamage":
                DoubleDamge(attacker);
                break;
            case "ChieftainZeal":
                ChieftainZeal(skillData);
                break;
        }
        return bullet;
    }

    /// <summary>
    /// Each call takes a fresh bullet from BulletPool, and some cases play a shot sound at once and
    /// set an impact sound. Assigning OnBulletFireComplete with = drops any callback already on the
    /// pooled bullet; Mortar, FieryNut and SylyanCurse add theirs with += instead. Unknown names
    /// give null.
    /// </summary>
    static BaseBullet GetBulletBySkillName(string skillName, BulletData bulletData)
    {
        switch (skillName)
        {
            case "BustArrows":
            case "SlumberArrows":
                return BulletPool.Instance.GetBullet(BaseBullet.Type.ARROW_FIRE_ARCHER);
            case "Crimson":
            case "HunterMark":
                return BulletPool.Instance.GetBullet(BaseBullet.Type.ARROW_LONG_BOW);
            case "PoisonArrows":
                return BulletPool.Instance.GetBullet(BaseBullet.Type.ARROW);
            case "Barrage":
                return BulletPool.Instance.GetBullet(BaseBullet.Type.BARRAGE);
            case "WrathOfTheForest":
                {
                    var bullet = BulletPool.Instance.GetBullet(BaseBullet.Type.ARROW);
                    SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_ARCHER_SHOOT);
                    bullet.OnBulletFireComplete = () =>
                    {
                        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_WRATH_OF_THE_FOREST_HIT);
                    };
                    return bullet;
                }
            case "Falconer":
                {
                    var bullet = BulletPool.Instance.GetBullet(BaseBullet.Type.ARROW_LONG_BOW);
                    SoundManager.Instance.PlaySe(SoundConst.TOWER_FALCONER, true);
                    bullet.OnBulletFireComplete = () =>
                    {
                        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_ARCHER_HIT);
                    };
                    return bullet;
                }
            case "ThrowingAxes":
                return BulletPool.Instance.GetBullet(BaseBullet.Type.AXE);
            case "DeathRay":
                SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_DEATHRAY);
                return BulletPool.Instance.GetBullet(BaseBullet.Type.DEATH_RAY);
            case "CriticalMass":
                return BulletPool.Instance.GetBullet(BaseBullet.Type.RED_WIZARD);
            case "WardOfDisruption":
                return BulletPool.Instance.GetBullet(BaseBullet.Type.MAGE_BOLT_C2);
            case "EldritchDoom":
                return BulletPool.Instance.GetBullet(BaseBullet.Type.BRAN_MAGE);
            case "Mortar":
                {
                    var bullet = BulletPool.Instance.GetBullet(BaseBullet.Type.MORTAR);
                    SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_MORTAR_SHOT);
                    bullet.OnBulletFireComplete += () =>
                    {
                        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_MORTAR_HIT);
                    };
                    return bullet;
                }
            case "WasteDisposal":
                return BulletPool.Instance.GetBullet(BaseBullet.Type.WASTE_DISPOSAL);
            case "Debris":
                return BulletPool.Instance.GetBullet(BaseBullet.Type.DEBRIS);
            case "FieryNut":
                SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_STONE_CIRCLE_SHOT);
                var fieryNutBullet = BulletPool.Instance.GetBullet(BaseBullet.Type.FIERY_NUT);
                fieryNutBullet.OnBulletFireComplete += () =>
                {
                    SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_FIERY_NUT_EXPLOSION);
                };
                return fieryNutBullet;
            case "SylyanCurse":
                // These null checks let a cast without bulletData or without skills still get the
                // curse bullet.
                if (bulletData != null && bulletData.Skills != null)
                {
                    for (int i = 0; i < bulletData.Skills.Length; i++)
                    {
                        if (bulletData.Skills[i].Name.Equals("FieryNut"))//can't use both SylyanCurse and FierryNut
                        {
                            return null;
                        }
                    }
                }
                var sylyanCurseBullet = BulletPool.Instance.GetBullet(BaseBullet.Type.WORLD_TREE);
                sylyanCurseBullet.OnBulletFireComplete += () =>
                {
                    SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_SYLYAN_CURSE);
                };
                return sylyanCurseBullet;
        }
        return null;
    }

    /// <summary>
    /// Applies the curse after bulletData.Duaration, so it lands roughly when the flight would end.
    /// It reads the target's transform right away, so nothing is applied when the target no longer
    /// exists at cast time.
    /// </summary>
    static void SylyanCurse(BulletData bulletData)
    {
        var target = CampaignScene.Instance.GetAliveObject(bulletData.TargetId);
        if (target == null)
        {
            return;
        }
        var targetObj = target.transform;
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(bulletData.Duaration).AppendCallback(() =>
        {
            // The component is fetched when the timer fires, from the transform captured at cast
            // time.
            targetObj.GetComponent<AliveObject>().SylyanCurse();
        });
    }

    /// <summary>
    /// bulletData is not read. At impact the effect is placed where the bullet is, then hidden
    /// after its current animation state's length.
    /// </summary>
    static void BustArrow(BulletData bulletData, BaseBullet bullet)
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_ARCHER_SHOOT);
        bullet.OnBulletFireComplete = () =>
        {
            SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_BUSARROW_HIT);
            var bustArrowsEffect = EffectPool.Instance.GetEffect(ResourceManager.BUST_ARROWS);
            Sequence seq = DOTween.Sequence();
            // The lifetime comes from layer 0 of the effect's Animator right after GetEffect, that
            // is, from the state active at spawn. Setting the position after scheduling is fine
            // because the callback runs later.
            seq.AppendInterval(bustArrowsEffect.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() =>
            {
                bustArrowsEffect.SetActive(false);
            });
            bustArrowsEffect.transform.position = bullet.transform.position;
        };
    }

    /// <summary>
    /// The sleep is applied by a timer of bulletData.Duaration, not by an impact callback. The
    /// target is resolved once at cast, and a missing target means no timer and no hit sound.
    /// </summary>
    static void SlumberArrows(BulletData bulletData, SkillData skill)
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_ARCHER_SHOOT);
        var target = CampaignScene.Instance.GetAliveObject(bulletData.TargetId);
        if (target == null)
        {
            return;
        }
        var targetObj = target.transform;
        Sequence seq2 = DOTween.Sequence();
        seq2.AppendInterval(bulletData.Duaration).AppendCallback(() =>
        {
            SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_SLUMBER_HIT);
            // The transform captured above is the only link to the target; AffectDuration sets how
            // long the sleep lasts.
            targetObj.GetComponent<AliveObject>().Sleep(skill.AffectDuration);
        });
    }

    static void Crimson(BaseBullet bullet)
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_CRIMSON_SHOT);
        bullet.OnBulletFireComplete = () =>
        {
            SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_CRIMSON_HIT);
            var crimson = EffectPool.Instance.GetEffect(ResourceManager.CRIMSON);
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(crimson.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() =>
            {
                crimson.SetActive(false);
            });
            crimson.transform.position = bullet.transform.position + Vector3.up * 0.1f;
        };
    }

    /// <summary>
    /// The target is resolved at cast and checked at impact. Unity's == treats a destroyed object
    /// as null, so a target destroyed in flight is skipped. The shot sound is played again on
    /// impact.
    /// </summary>
    static void HunterMark(BulletData bulletData, SkillData skill, BaseBullet bullet)
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_HUNTER_MARK_SHOT);
        AliveObject targetObj = CampaignScene.Instance.GetAliveObject(bulletData.TargetId);
        bullet.OnBulletFireComplete = () =>
        {
            SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_HUNTER_MARK_SHOT);
            if (targetObj != null)
            {
                targetObj.GetComponent<AliveObject>().Mark(skill.AffectDuration);
            }
        };
    }

    /// <summary>
    /// Follows the same pattern as HunterMark but calls Poison directly on the AliveObject.
    /// </summary>
    static void PoisionArrows(BulletData bulletData, SkillData skill, BaseBullet bullet)
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_ARCHER_SHOOT);
        AliveObject targetObj = CampaignScene.Instance.GetAliveObject(bulletData.TargetId);
        bullet.OnBulletFireComplete = () =>
        {
            SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_ARCHER_HIT);
            if (targetObj != null)
            {
                targetObj.Poison(skill.AffectDuration);
            }
        };
    }

    /// <summary>
    /// Plays no sound; it only places the impact effect 0.1 units above the bullet and hides it
    /// after its animation length.
    /// </summary>
    private static void EldritchDoom(BaseBullet bullet)
    {
        bullet.OnBulletFireComplete = () =>
        {
            var eldritchDoom = EffectPool.Instance.GetEffect(ResourceManager.ELDRITCH_DOOM);
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(eldritchDoom.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() =>
            {
                eldritchDoom.SetActive(false);
            });
            eldritchDoom.transform.position = bullet.transform.position + Vector3.up * 0.1f;
        };
    }

    /// <summary>
    /// Fires NumOfBullet - 1 extra BARRAGE bullets, each 0.1 s after the previous, from
    /// bulletStartPos toward bulletData.targetPos with no target object. The bullet returned by
    /// PlaySkill counts as the first. With NumOfBullet 4, extras leave at 0.1, 0.2 and 0.3 s; with
    /// 1 or less, none do.
    /// </summary>
    private static void Barrage(BulletData bulletData, SkillData skill, Vector3 bulletStartPos)
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_BARRAGE_SHOT);
        for (int i = 0; i < (skill.NumOfBullet - 1); i++)
        {
            Sequence seq = DOTween.Sequence();
            // The delay (i + 1) * 0.1f is computed now, so the closure captures only skill,
            // bulletData and bulletStartPos, not the loop variable.
            seq.AppendInterval((i + 1) * 0.1f).AppendCallback(() =>
            {
                BaseBullet bullet = GetBulletBySkillName(skill.Name, bulletData);
                bullet.transform.position = bulletStartPos;
                bullet.FireTo(bulletData.Duaration, bulletData.targetPos, null);
            });
        }
    }

    /// <summary>
    /// Without a bullet the armor is torn at once; with one it waits for impact. If the target is
    /// not found, nothing happens in either case.
    /// </summary>
    private static void TearArmor(BulletData bulletData, BaseBullet bullet)
    {
        AliveObject targetObj = CampaignScene.Instance.GetAliveObject(bulletData.TargetId);
        if (targetObj != null)
        {
            if (bullet != null)
            {
                bullet.OnBulletFireComplete = () =>
                {
                    targetObj.TearArmor();
                };
            }
            else
            {
                targetObj.TearArmor();
            }
        }
    }

    /// <summary>
    /// The effect appears at bulletData.targetPos. Each soldier id in skill.Targets that resolves
    /// is hidden with SetActive(false), and unknown ids are skipped.
    /// </summary>
    private static void Teleport(BulletData bulletData, SkillData skill)
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_TELEPORT);
        var teleport = EffectPool.Instance.GetEffect(ResourceManager.TELEPORT);
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(teleport.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() =>
        {
            teleport.SetActive(false);
        });
        teleport.transform.position = bulletData.targetPos;

        if (skill.Targets != null)
        {
            for (int i = 0; i < skill.Targets.Length; i++)
            {
                BaseSoldier soldier = CampaignScene.Instance.GetSoldier(skill.Targets[i]);
                if (soldier != null)
                {
                    soldier.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Both effects stay up for skill.Duaration rather than an animation length. The ground effect
    /// is set through localPosition, so it is placed relative to its parent.
    /// </summary>
    private static void TotemWeakness(BulletData bulletData, SkillData skill)
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_TOTEM_WEAKNESS); 
        var totemWeakness = EffectPool.Instance.GetEffect(ResourceManager.TOTEM_WEAKNESS);
        totemWeakness.transform.position = bulletData.targetPos;
        var totemWeaknessGround = EffectPool.Instance.GetEffect(ResourceManager.TOTEM_VIOLET_GROUND);
        totemWeaknessGround.transform.localPosition = bulletData.targetPos;
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(skill.Duaration).AppendCallback(() =>
        {
            totemWeakness.SetActive(false);
            totemWeaknessGround.SetActive(false);
        });
    }

    /// <summary>
    /// Uses the same layout as TotemWeakness, with the spirit sound and the red ground effect.
    /// </summary>
    private static void TotemSpirit(BulletData bulletData, SkillData skill)
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_TOTEM_SPIRIT);
        var totemSpirit = EffectPool.Instance.GetEffect(ResourceManager.TOTEM_SPIRIT);
        totemSpirit.transform.position = bulletData.targetPos;
        var totemSpiritGround = EffectPool.Instance.GetEffect(ResourceManager.TOTEM_RED_GROUND);
        totemSpiritGround.transform.localPosition = bulletData.targetPos;
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(skill.Duaration).AppendCallback(() =>
        {
            totemSpirit.SetActive(false);
            totemSpiritGround.SetActive(false);
        });
    }

    /// <summary>
    /// At impact the explosion lands on the target's position if the target still exists, and on
    /// bulletData.targetPos otherwise.
    /// </summary>
    private static void CriticalMass(BulletData bulletData, BaseBullet bullet)
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_CRITICAL_MASS);
        AliveObject targetObj = CampaignScene.Instance.GetAliveObject(bulletData.TargetId);
        bullet.OnBulletFireComplete = () =>
        {
            var criticalMassExplosion = EffectPool.Instance.GetEffect(ResourceManager.CRITICAL_MASS_EXPLOSION);
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(criticalMassExplosion.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() =>
            {
                criticalMassExplosion.SetActive(false);
            });
            criticalMassExplosion.transform.position = targetObj != null ? targetObj.transform.position : bulletData.targetPos;
        };
    }

    /// <summary>
    /// Target ids are resolved at impact, so units gone by then are skipped; each remaining one is
    /// silenced for AffectDuration.
    /// </summary>
    private static void WardOfDisruption(SkillData skill, BaseBullet bullet)
    {
        bullet.OnBulletFireComplete = () =>
        {
            if (skill.Targets != null)
            {
                for (int i = 0; i < skill.Targets.Length; i++)
                {
                    AliveObject aliveObject = CampaignScene.Instance.GetAliveObject(skill.Targets[i]);
                    if (aliveObject != null)
                    {
                        aliveObject.GetComponent<AliveObject>().Silence(skill.AffectDuration);
                    }
                }
            }
        };
    }

    /// <summary>
    /// ownerId stays 0 when the attacker has neither a BaseTower nor a BaseSoldier. The bullet's
    /// WasteDisposal component is told to disable after skill.Duaration. It is also told to start
    /// its nearby-enemy check with the flight time, skill range, owner id and AffectDuration.
    /// </summary>
    private static void WasteDisposal(GameObject attacker, BulletData bulletData, SkillData skill, BaseBullet bullet)
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_WASTE_DISPOSAL);
        int ownerId = 0;
        if (attacker.GetComponent<BaseTower>() != null)
        {
            ownerId = attacker.GetComponent<BaseTower>().TowerData.OwnerId;
        }
        else if (attacker.GetComponent<BaseSoldier>() != null)
        {
            ownerId = attacker.GetComponent<BaseSoldier>().PlayerId;
        }
        bullet.GetComponent<WasteDisposal>().WaitForDisable(skill.Duaration);
        bullet.GetComponent<WasteDisposal>().StartCheckNearbyEnemy(bulletData.Duaration, skill.Range, ownerId, skill.AffectDuration);
    }

    /// <summary>
    /// For a tower attacker, bullet speed comes from the tower with id bulletData.EntityId; for a
    /// soldier, it comes from the soldier's owning tower; otherwise it stays 0. The value is
    /// captured for GenerateChildBomb, which runs at impact with the skill data.
    /// </summary>
    private static void Debris(GameObject attacker, BulletData bulletData, SkillData skill, BaseBullet bullet)
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_BOMBARD_SHOT);
        float bulletSpeed = 0f;
        if (attacker.GetComponent<BaseTower>() != null)
        {
            bulletSpeed = CampaignScene.Instance.GetTower(bulletData.EntityId).TowerData.TowerSpec.bulletSpeed;
        }
        else if (attacker.GetComponent<BaseSoldier>() != null)
        {
            bulletSpeed = CampaignScene.Instance.GetTower(attacker.GetComponent<BaseSoldier>().OwnerId).TowerData.TowerSpec.bulletSpeed;
        }
        bullet.OnBulletFireComplete = () =>
        {
            SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_BOMBARD_EXPLOSION);
            bullet.GetComponent<Debris>().GenerateChildBomb(bulletSpeed, skill);
        };
    }

    /// <summary>
    /// Shows the explosion effect at the given start position and hides it after its animation
    /// length; no unit is affected here.
    /// </summary>
    private static void FurnaceBlast(GameObject attacker, Vector3 effectPos)
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_FURNACE_BLAST_EXPLOSION);
        var lava = EffectPool.Instance.GetEffect(ResourceManager.MAN_OF_STONE_FURNACE_BLAST);
        lava.transform.position = effectPos;
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(lava.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() =>
        {
            lava.SetActive(false);
        });
    }

    /// <summary>
    /// Burns each resolved target at dispatch rather than at impact, skipping unknown ids; Clobber,
    /// ArterialStrike and ChieftainZeal also act immediately.
    /// </summary>
    private static void FieryNut(SkillData skill)
    {
        if (skill.Targets != null)
        {
            for (int i = 0; i < skill.Targets.Length; i++)
            {
                AliveObject aliveObject = CampaignScene.Instance.GetAliveObject(skill.Targets[i]);
                if (aliveObject != null)
                {
                    aliveObject.GetComponent<AliveObject>().Fire(skill.AffectDuration);
                }
            }
        }
    }

    /// <summary>
    /// Stuns each resolved id in skill.Targets for AffectDuration, right away.
    /// </summary>
    private static void Clobber(GameObject attacker, SkillData skill, Vector3 effectPos)
    {
        if (skill.Targets != null)
        {
            for (int i = 0; i < skill.Targets.Length; i++)
            {
                AliveObject aliveObject = CampaignScene.Instance.GetAliveObject(skill.Targets[i]);
                if (aliveObject != null)
                {
                    aliveObject.GetComponent<AliveObject>().Stun(skill.AffectDuration);
                }
            }
        }
    }

    /// <summary>
    /// Acts on the single target from bulletData.TargetId and starts bleeding at once.
    /// </summary>
    private static void ArterialStrike(BulletData bulletData, SkillData skill)
    {
        AliveObject aliveObject = CampaignScene.Instance.GetAliveObject(bulletData.TargetId);
        if (aliveObject != null)
        {
            aliveObject.Bleeding(skill.AffectDuration);
        }
    }

    /// <summary>
    /// Places the effect 0.125 units above the attacker and hides it after its animation state's
    /// length.
    /// </summary>
    private static void Dodge(GameObject attacker)
    {
        var dodge = EffectPool.Instance.GetEffect(ResourceManager.DODGE);
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(dodge.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() =>
        {
            dodge.SetActive(false);
        });
        dodge.transform.position = attacker.transform.position + Vector3.up * 0.125f;
    }

    /// <summary>
    /// The lifetime is a fixed 0.5 s, matching the 0.5 s punch-scale tween (punch 1.1 on each axis,
    /// vibrato 5, elasticity 0.8). The effect sits above the attacker's HpBar, so the attacker
    /// needs an AliveObject.
    /// </summary>
    private static void DoubleDamge(GameObject attacker)
    {
        var doubleDamge = EffectPool.Instance.GetEffect(ResourceManager.DOUBLE_DAMGE);
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.5f).AppendCallback(() =>
        {
            doubleDamge.SetActive(false);
        });
        doubleDamge.transform.position = attacker.GetComponent<AliveObject>().HpBar.transform.position + Vector3.up * 0.125f;
        doubleDamge.transform.DOPunchScale(Vector3.one * 1.1f, 0.5f, 5, 0.8f);
    }

    /// <summary>
    /// Applies Weakness for AffectDuration to each resolved target immediately, skipping unknown
    /// ids.
    /// </summary>
    private static void ChieftainZeal(SkillData skill)
    {
        if (skill.Targets != null)
        {
            for (int i = 0; i < skill.Targets.Length; i++)
            {
                AliveObject aliveObject = CampaignScene.Instance.GetAliveObject(skill.Targets[i]);
                if (aliveObject != null)
                {
                    aliveObject.GetComponent<AliveObject>().Weakness(skill.AffectDuration);
                }
            }
        }
    }
}
