/*
 * Drives a mage-type soldier that fires pooled bolts on normal attacks and runs two scripted
 * skills from server-style bullet data. Attack computes bolt flight time from distance and bullet
 * speed. PlaySkill walks the skill list in order: Mirage shrinks the listed targets, and
 * ArcaneStorm starts a coroutine. That coroutine marks the area with a pulsing decal and drops a
 * timed series of storm effects around the target point.
 */
using System.Collections;
using DG.Tweening;
using TowerDefense.Data;
using UnityEngine;

public class GreatMaster : BaseSoldier
{
    protected override void Init()
    {

    }

    /// <summary>
    /// Fires one pooled bolt at the blocked target, whose flight time is distance divided by
    /// bulletSpeed: a 3-unit gap at speed 6 gives 0.5 seconds. _targetBlocked must be set, since it
    /// is dereferenced without a check.
    /// </summary>
    public override void Attack()
    {
        base.Attack();
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_MAGE);
        var bullet = BulletPool.Instance.GetBullet(BaseBullet.Type.MAGE_BOLT_C1);
        // The rotation of 90 degrees about Z is applied before the bolt is positioned and
        // launched.
        bullet.transform.rotation = Quaternion.Euler(Vector3.forward * 90);
        bullet.transform.position = GetBulletAppearPos();
        bullet.FireTo(Vector3.Distance(GetBulletAppearPos(), _targetBlocked.GetBulletReceivePos()) / SoldierSpec.bulletSpeed, _targetBlocked.GetBulletReceivePos(), _targetBlocked);
    }

    /// <summary>
    /// Stops walking before the skills run. Each entry in Skills is handled in array order, and
    /// unknown names are ignored.
    /// </summary>
    public override void PlaySkill(BulletData bulletData)
    {
        base.PlaySkill(bulletData);
        StopMove();
        _animator.SetBool("walk", false);
        if (null != bulletData.Skills && bulletData.Skills.Length > 0)
        {
            for (int i = 0; i < bulletData.Skills.Length; i++)
            {
                switch (bulletData.Skills[i].Name)
                {
                    case "Mirage":
                        SoundManager.Instance.PlayOneShotSe(SoundConst.ENEMY_MIRAGE);
                        _animator.SetTrigger("attack1");
                        if (bulletData.Skills[i].Targets != null)
                        {
                            foreach (var targetId in bulletData.Skills[i].Targets)
                            {
                                // An id with no living object returns null and is skipped, so dead
                                // or missing targets do not break the loop.
                                var target = CampaignScene.Instance.GetAliveObject(targetId);
                                if (null != target)
                                {
                                    target.transform.localScale = Vector3.one * 0.8f;
                                }
                            }
                        }

                        break;
                    case "ArcaneStorm":
                        StartCoroutine(IEArcaneStormSkill(bulletData, bulletData.Skills[i]));
                        break;
                }
            }
        }
    }

    /// <summary>
    /// The whole storm lasts Duaration times NumOfBullet seconds. For example, 0.5 by 4 gives 2
    /// seconds, so Ceil(2 / 0.4) = 5 strikes fire, one every 0.4 seconds.
    /// </summary>
    private IEnumerator IEArcaneStormSkill(BulletData bulletData, SkillData skillData)
    {
        float skillDuration = skillData.Duaration * skillData.NumOfBullet;
        _animator.SetTrigger("attack1");

        // With zero bullets the duration is 0, so no decal is shown and the loop below runs zero
        // times.
        if (skillData.NumOfBullet > 0)
        {
            var checkPoint = EffectPool.Instance.GetEffect(ResourceManager.ARCANE_STORM_DECAL);
            checkPoint.transform.position = bulletData.targetPos;
            // The original scale is saved so it can be restored before the pooled decal is
            // disabled; otherwise the next reuse would start at the pulsed size.
            var decalScale = checkPoint.transform.localScale;
            checkPoint.transform.DOScale(1.1f, 0.5f).SetLoops(-1, LoopType.Yoyo);
            // After the storm duration, the decal fades over 0.5 seconds. The endless yoyo tween
            // is then killed, the scale restored and the object deactivated, which returns it to
            // the pool in a clean state.
            DOTween.Sequence().AppendInterval(skillDuration).AppendCallback(() => { checkPoint.GetComponent<SpriteRenderer>().DOFade(0.0f, 0.5f).OnComplete(() => { checkPoint.transform.DOKill(); checkPoint.transform.localScale = decalScale; checkPoint.SetActive(false); }); });
        }

        int numArceneStorm = (int) Mathf.Ceil(skillDuration / 0.4f);
        int numArceneStormCount = 0;

        while (numArceneStormCount < numArceneStorm)
        {
            SoundManager.Instance.PlayOneShotSe(SoundConst.ENEMY_ARCANE_STORM);

            // Dividing the unit-circle sample by 3 keeps each strike within a radius of one third
            // around the target point.
            Vector2 randomCircle = Random.insideUnitCircle / 3f;
            GameObject arcaneStorm = EffectPool.Instance.GetEffect(ResourceManager.ARCANE_STORM);

            // A pooled effect may already carry AutoDestroy from an earlier use, so the component
            // is added only when it is missing.
            if (null == arcaneStorm.GetComponent<AutoDestroy>())
            {
                arcaneStorm.AddComponent<AutoDestroy>();
            }

            // The effect disables itself after the length of its animator's current state, so each
            // strike lasts exactly one play of its animation.
            arcaneStorm.GetComponent<AutoDestroy>().DelayThenDisable(arcaneStorm.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
            arcaneStorm.transform.position = bulletData.targetPos + new Vector3(randomCircle.x, randomCircle.y, bulletData.targetPos.z);

            yield return new WaitForSeconds(0.4f);
            numArceneStormCount++;
        }
    }
}
