/*
 * A hero that fires a pooled bolt as soon as it attacks and plays skills from BulletData through
 * animations, timed effects and sounds. PlaySkill stops movement and clears the attack trigger and
 * walk flag, then handles each skill in order. SpineRain spreads effects outward from the middle
 * target position, and PlagueCarrier spawns a moving effect after a short delay. A move order
 * plays one of three confirm clips unless one is already playing, and Dead stops all three before
 * playing the death sound.
 */
using DG.Tweening;
using TowerDefense;
using UnityEngine;

public class Tessarion : BaseHero {
    /// <summary>
    /// Offset passed to GetBulletAppearPos when the PlagueCarrier effect is spawned.
    /// </summary>
    static Vector3 ATTACK2_POS = new Vector3(0.8f, 1.05f);

    public override void Attack()
    {
        base.Attack();
            // No delay tween is used here; the bolt spawns when Attack runs and flies for distance
            // divided by bulletSpeed seconds.
            BaseBullet bullet = BulletPool.Instance.GetBullet(BaseBullet.Type.BRAN_MAGE);
            bullet.transform.position = GetBulletAppearPos();
            bullet.FireTo(Vector3.Distance(GetBulletAppearPos(), _targetBlocked.GetBulletReceivePos()) / SoldierSpec.bulletSpeed, _targetBlocked.GetBulletReceivePos(), _targetBlocked);
    }
    public override void PlaySkill(TowerDefense.Data.BulletData bulletData)
    {
        base.PlaySkill(bulletData);
        StopMove();
        _animator.ResetTrigger("attack");
        _animator.SetBool("walk", false);
        if (bulletData.Skills != null && bulletData.Skills.Length > 0)
        {
            for (int i = 0; i < bulletData.Skills.Length; i++)
            {
                switch (bulletData.Skills[i].Name)
                {
                    case "SpineRain":
                        _animator.Play("Attack", -1, 0);
                        // Position j waits |j - centerIndex| * 0.3 s, so effects appear from the
                        // middle outward. With 5 positions, centerIndex is 2 and the delays are
                        // 0.6, 0.3, 0, 0.3 and 0.6 s. With 4 positions, centerIndex is also 2 and
                        // the delays are 0.6, 0.3, 0 and 0.3 s.
                        int centerIndex = bulletData.Skills[i].TargetsPos.Count / 2;
                        float delaySpawn = 0.3f;
                        for (int j = 0; j < bulletData.Skills[i].TargetsPos.Count; j++)
                        {
                            // Copied into a local inside the loop, so each callback captures its
                            // own position.
                            Vector3 effectPos = bulletData.Skills[i].TargetsPos[j];
                                DOTween.Sequence()
                                .AppendInterval(Mathf.Abs(j - centerIndex) * delaySpawn)
                                .AppendCallback(() =>
                                {
                                    SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_SPINE_RAIN);
                                    // The integer Random.Range excludes its upper bound, so the
                                    // variant suffix is 1, 2 or 3.
                                    GameObject natureWrath = EffectPool.Instance.GetEffect(ResourceManager.SPINE_RAIN + Random.Range(1,4));
                                    natureWrath.transform.position = effectPos;
                                    // The effect is hidden after the length of the clip on its
                                    // animator's layer 0, read when the effect spawns.
                                    DOTween.Sequence()
                                    .AppendInterval(natureWrath.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length)
                                    .AppendCallback(() =>
                                    {
                                        natureWrath.SetActive(false);
                                    });
                                });

                        }
                        break;
                    case "BoneGolem":
                        _animator.Play("Attack2",-1,0);
                        break;
                    case "PlagueCarrier":
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_PLAGUE_CARRIER);
                        _animator.Play("Attack2", -1, 0);
                        // bulletData and i are copied to locals, so the delayed callback reads
                        // this skill's entry instead of the shared loop variable.
                        TowerDefense.Data.BulletData tempBulletData = bulletData;
                        int tempI = i;
                        DOTween.Sequence()
                            .AppendInterval(0.6f)
                            .AppendCallback(() =>
                            {
                                PlagueCarrier plagueCarrier = EffectPool.Instance.GetEffect(ResourceManager.PLAGUE_CARRIER).GetComponent<PlagueCarrier>();
                                plagueCarrier.transform.position = GetBulletAppearPos(ATTACK2_POS);
                                // After 0.6 s, the effect starts moving with the path, direction,
                                // next point, speed and lifetime taken from the skill data.
                                plagueCarrier.StartMove(tempBulletData.Skills[tempI].PathId, tempBulletData.Skills[tempI].IsRevertPath, tempBulletData.Skills[tempI].NextPointId, tempBulletData.Skills[tempI].MoveSpeed, tempBulletData.Skills[tempI].Duaration);
                            });
                        break;
                    case "DiseaseNova":
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_DISEASE_NOVA);
                        _animator.Play("Attack1", -1, 0);
                        break;
                }
            }
        }
    }

    public override void StartMoveToPoint(Vector3 targetPos)
    {
        base.StartMoveToPoint(targetPos);
        // A new confirm clip, picked from 1 to 3 by Random.Range(1, 4), plays only when none of
        // the three is already playing, so repeated move orders do not stack voices.
        if (!SoundManager.Instance.CheckClipIsPlaying(SoundConst.HERO_DRAGON_CONFIRM + 1) && !SoundManager.Instance.CheckClipIsPlaying(SoundConst.HERO_DRAGON_CONFIRM + 2) && !SoundManager.Instance.CheckClipIsPlaying(SoundConst.HERO_DRAGON_CONFIRM + 3))
        {
            SoundManager.Instance.PlaySe(SoundConst.HERO_DRAGON_CONFIRM + Random.Range(1, 4), true);
        }
    }

    public override void Dead()
    {
        base.Dead();
        // The base death handling runs first, then all three confirm clips are stopped before the
        // death sound plays.
        SoundManager.Instance.StopSe(SoundConst.HERO_DRAGON_CONFIRM + 1);
        SoundManager.Instance.StopSe(SoundConst.HERO_DRAGON_CONFIRM + 2);
        SoundManager.Instance.StopSe(SoundConst.HERO_DRAGON_CONFIRM + 3);
        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_DRAGON_DEAD);
    }
}
