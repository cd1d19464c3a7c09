/*
 * Arya's hero class reacts to skill messages by playing animations, sounds and pooled effects for
 * each named skill, and keeps marked heroes translucent. PlaySkill stops movement and clears the
 * attack and walk animator state. It then walks the message's skill entries in array order and
 * runs the case that matches each name, ignoring names it does not know. ShadowDodge sets IsShadow
 * on its targets, and SetAlpha reads that flag to cap full opacity. LethalStrike builds a DOTween
 * timeline that dashes to a soldier, shows a strike effect and then returns to where the hero
 * started.
 */
using DG.Tweening;
using TowerDefense.Data;
using UnityEngine;

public class Arya : BaseHero
{
    public override void PlaySkill(BulletData bulletData)
    {
        AliveObject targetObj;
        base.PlaySkill(bulletData);
        // Movement is stopped and any queued attack trigger and the walk flag are cleared before
        // any skill clip is played, so every skill starts from a halted, non-walking animator.
        StopMove();
        _animator.ResetTrigger("attack");
        _animator.SetBool("walk", false);
        // A null or empty skill list leaves only the reset above. When several skills arrive in
        // one message, each one restarts its clip from time 0, so the last matching case decides
        // the clip shown.
        if (bulletData.Skills != null && bulletData.Skills.Length > 0)
        {
            for (int i = 0; i < bulletData.Skills.Length; i++)
            {
                switch (bulletData.Skills[i].Name)
                {
                    case "ShadowDodge":
                        //替身
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_SHADOW_DODGE);
                        _animator.Play("Attack2", -1, 0f);
                        // The hero is moved to the message's target position, not to any single
                        // target object.
                        TranslateTo(bulletData.targetPos);
                        if (bulletData.Skills[i].Targets != null)
                        {
                            foreach (int targetId in bulletData.Skills[i].Targets)
                            {
                                // As in the other target loops, an id with no live object is skipped.
                                targetObj = CampaignScene.Instance.GetAliveObject(targetId);
                                if (targetObj != null) targetObj.IsShadow = true;
                            }
                        }
                        break;
                    case "ShadowDance":
                        //影子共舞
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_SHADOW_DANCE_CAST);
                        _animator.Play("Attack2", -1, 0f);
                        if (bulletData.Skills[i].Targets != null)
                        {
                            foreach (int targetId in bulletData.Skills[i].Targets)
                            {
                                targetObj = CampaignScene.Instance.GetAliveObject(targetId);
                                if (targetObj != null)
                                {
                                    // One translucent copy of Arya is taken from the effect pool
                                    // for each live target, and each copy starts at the hero's
                                    // current position.
                                    GameObject arya = EffectPool.Instance.GetEffect(ResourceManager.ARYA);
                                    arya.transform.position = transform.position;
                                    // The copy is flipped when the hero stands to the right of the
                                    // target. For example, hero x 2 and target x 1 give FlipX
                                    // true; hero x 1 and target x 2 give false.
                                    arya.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FlipX = transform.position.x >
                                                                                                        targetObj.transform.position.x;
                                    // This 0.3 alpha matches the value SetAlpha uses for shadowed
                                    // heroes.
                                    arya.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.A = 0.3f;
                                    // The copy flies to the target's position as it was at cast
                                    // time, over bulletData.Duaration seconds. On arrival it plays
                                    // the hit sound and is deactivated.
                                    arya.transform
                                        .DOMove(targetObj.transform.position, bulletData.Duaration)
                                        .onComplete = () =>
                                    {
                                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_SHADOW_DANCE_HIT);
                                        arya.SetActive(false);
			                       };
                                }
                            }
                        }
                        break;
                    case "LethalStrike":
                        //须臾刺杀
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_SHADOW_DODGE);
                        _animator.Play("Attack2", -1, 0f);
                        // The start position is captured before the sequence runs so the last step
                        // can bring the hero back to it.
                        Vector3 oldPos = transform.position;
                        // This skill uses the message's single TargetId looked up as a soldier,
                        // not the skill's Targets list. A missing soldier is checked inside the
                        // callbacks, so the animations and the return still run without it.
                        targetObj = CampaignScene.Instance.GetSoldier(bulletData.TargetId);
                        // Timeline: wait 0.27 s, then dash; wait 0.27 s, then strike; wait 0.8 s,
                        // then return. The hero is back at oldPos about 1.34 s after the cast.
                        DOTween.Sequence()
                            .AppendInterval(0.27f)
                            .AppendCallback(() =>
                            {
                                if (targetObj != null)
                                {
                                    Vector3 targetPos = targetObj.transform.position;
                                    // The hero lands 0.1 to one side of the target, and the side
                                    // depends on the target's flip. For example, a flipped target
                                    // at x 5 puts the hero at x 4.9, and an unflipped one puts it
                                    // at x 5.1.
                                    targetPos.x += targetObj.GetComponent<Spine.Unity.SkeletonAnimator>().skeleton.FlipX ? -0.1f : 0.1f;
                                    TranslateTo(targetPos);
                                    _animator.Play("Attack2", -1, 0f);
                                }
							})
                            .AppendInterval(0.27f)
                            .AppendCallback(() =>
                                {
                                    if (targetObj != null)
                                    {
                                        GameObject lethalStrike = EffectPool.Instance.GetEffect(ResourceManager.LETHAL_STRIKE);
                                        lethalStrike.transform.position = targetObj.transform.position;
                                        // The strike effect is hidden after the length of the
                                        // animator state it is in when placed, read at that
                                        // moment.
                                        DOTween.Sequence().AppendInterval(lethalStrike.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length)
                                            .AppendCallback(() => {
                                                lethalStrike.SetActive(false);
                                            });
                                    }
                                    // Attack1 plays even when the target was not found.
                                    _animator.Play("Attack1", -1, 0f);
				                })
                            .AppendInterval(0.8f)
                            .AppendCallback(() =>
                            {
                                TranslateTo(oldPos);
                                _animator.Play("Attack2", -1, 0f);
                            });
                        break;
                }
            }
        }
    }

    public override void SetAlpha(float alpha)
    {
        // Only a request of exactly 1 is capped. SetAlpha(1) on a shadowed hero gives 0.3, while
        // SetAlpha(0.5) stays 0.5 whether the hero is shadowed or not.
        if(alpha == 1f && IsShadow) alpha = 0.3f;
        // The current skeleton colour is read and only its alpha replaced, so the RGB tint is kept
        // when it is written back.
        Color color = GetComponent<Spine.Unity.SkeletonAnimator>().skeleton.GetColor();
        color.a = alpha;
        GetComponent<Spine.Unity.SkeletonAnimator>().skeleton.SetColor(color);
        Debug.Log(color.a);
    }
}
