/*
 * A hero whose only override handles skills from BulletData, each by name, with its own animation,
 * sound and effect. Targets are resolved through CampaignScene ids, and ids that do not resolve
 * are skipped. Branchball throws a soldier using jump, spin, shrink and fade tweens and then
 * destroys it. NatureWrath spawns timed effects from the middle position outward, and Springsap
 * freezes the hero and heals for the skill's duration.
 */
using Spine.Unity;
using TowerDefense;
using UnityEngine;
using DG.Tweening;


public class TicketOak : BaseHero {

    public override void PlaySkill(TowerDefense.Data.BulletData bulletData)
    {
        base.PlaySkill(bulletData);
        // Movement stops and the queued attack and walk animation state is cleared before any
        // skill plays.
        StopMove();
        _animator.ResetTrigger("attack");
        _animator.SetBool("walk", false);
        if (bulletData.Skills != null && bulletData.Skills.Length > 0)
        {
            for (int i = 0; i < bulletData.Skills.Length; i++)
            {
                switch (bulletData.Skills[i].Name)
                {
                    case "Rootspikes":
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_ROOTSPIKES);
                        _animator.Play("Attack3", -1, 0);
                        // Uses the top-level TargetId, not the skill's Targets list. The effect
                        // sits 0.05 units above the enemy, and nothing spawns if the enemy is
                        // gone.
                        AliveObject enemy = CampaignScene.Instance.GetAliveObject(bulletData.TargetId);
                        if (enemy != null)
                        {
                            GameObject rootspikes = EffectPool.Instance.GetEffect(ResourceManager.ROOTSPIKES);
                            rootspikes.transform.position = enemy.transform.position + Vector3.up * 0.05f;
                        }
                        break;
                    case "Oakseeds":
                        _animator.Play("Attack2", -1, 0);
                        if (bulletData.Skills[i].Targets != null)
                        {
                            foreach (int enemyId in bulletData.Skills[i].Targets)
                            {
                                AliveObject tempEnemy = CampaignScene.Instance.GetAliveObject(enemyId);
                                if (tempEnemy != null)
                                {
                                    // Sets the scale to 0.7 outright instead of multiplying it, so
                                    // applying this skill again leaves the size unchanged.
                                    tempEnemy.transform.localScale = Vector3.one * 0.7f;
                                }
                            }
                        }
                        break;
                    case "Branchball":
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_BRANCH_BALL);
                        _animator.Play("Attack1", -1, 0);
                        // The target is looked up as a soldier; if none is found, only the sound
                        // and animation play.
                        BaseSoldier targetToFall = CampaignScene.Instance.GetSoldier(bulletData.TargetId);

                        if (targetToFall != null)
                        {
                            // KeepAlive is set on the soldier before the throw begins. The
                            // soldier's object is destroyed when the jump completes.
                            targetToFall.KeepAlive = true;
                            // Jumps 1 unit sideways, to the left when this hero's skeleton is
                            // flipped and to the right otherwise, and 0.7 up, with power 1 and one
                            // jump over 0.8 s. The spin to 270 degrees and the shrink by 0.4 share
                            // the same 0.8 s, so a scale of 1 ends at 0.6.
                            targetToFall.transform.DOJump(targetToFall.transform.position + new Vector3(GetComponent<SkeletonAnimator>().skeleton.FlipX? -1: 1, 0.7f), 1f, 1, 0.8f)
                                                   .OnComplete(()=> {
                                                       Destroy(targetToFall.gameObject);
                                                   });
                            targetToFall.transform.DORotate(Vector3.forward * 270, 0.8f, RotateMode.FastBeyond360);
                            targetToFall.transform.DOScale(targetToFall.transform.localScale.x - 0.4f, 0.8f);
                            targetToFall.HpBar.gameObject.SetActive(false);
                            // Alpha fades linearly from 1 to 0 over 0.6 s, ending before the 0.8 s
                            // jump completes.
                            DOTween.To(
                                   x => targetToFall.GetComponent<SkeletonAnimator>().skeleton.A = x, 1f, 0f,
                                   0.6f)
                               .SetEase(Ease.Linear);
                        }
                                               
                        break;
                    case "Springsap":
                        _animator.Play("Idle", -1, 0);
                        // Freezes the hero and heals for AffectDuration; IsFreeze is not reset in
                        // this method.
                        IsFreeze = true;
                        Healing(bulletData.Skills[i].AffectDuration);
                        break;
                    case "NatureWrath":
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_NATURE_WRATH);
                        _animator.Play("Attack2", -1, 0);
                        // Position j waits |j - centerIndex| * 0.3 s. For example, 3 positions
                        // give delays of 0.3, 0 and 0.3 s.
                        int centerIndex = bulletData.Skills[i].TargetsPos.Count / 2;
                        float delaySpawn = 0.3f;
                        for(int j = 0; j< bulletData.Skills[i].TargetsPos.Count; j++)
                        {
                            Vector3 effectPos = bulletData.Skills[i].TargetsPos[j];
                            Debug.Log(effectPos);
                            DOTween.Sequence()
                            .AppendInterval(Mathf.Abs(j - centerIndex) * delaySpawn)
                            .AppendCallback(() =>
                            {
                                GameObject natureWrath = EffectPool.Instance.GetEffect(ResourceManager.NATURE_WRATH);
                                natureWrath.transform.position = effectPos;
                                // Hides the effect after the length of its current layer-0 clip.
                                DOTween.Sequence()
                                .AppendInterval(natureWrath.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length)
                                .AppendCallback(() =>
                                {
                                    natureWrath.SetActive(false);
                                });
                            });

                        }
                        break;
                }
            }
        }
    }
}
