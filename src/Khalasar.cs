/*
 * Melee soldier with two delayed ground skills. HammerSmash spawns two pooled effects at the
 * soldier's spot. Eartquake shows a child effect and stuns the listed targets. Both run 0.7
 * seconds after the skill call, which starts a normal attack and restarts the "hit" animation.
 */
using DG.Tweening;
using TowerDefense.Data;
using UnityEngine;

public class Khalasar : BaseSoldier
{

    /// <summary>
    /// Scene child toggled on for Eartquake and hidden again after one play of its animator state;
    /// it is not taken from the pool.
    /// </summary>
    public GameObject EarthwakeEffect;

    protected override void Init()
    {

    }

    /// <summary>
    /// Attack runs before the hit animation is forced from time 0. The skill effects are all
    /// deferred through DelayAction.
    /// </summary>
    public override void PlaySkill(BulletData bulletData)
    {
        base.PlaySkill(bulletData);

        StopMove();
        Attack();

        GetComponent<Animator>().Play("hit", -1, 0);

        if (null != bulletData.Skills && bulletData.Skills.Length > 0)
        {
            for (int i = 0; i < bulletData.Skills.Length; i++)
            {
                switch (bulletData.Skills[i].Name)
                {
                    case "HammerSmash":
                        DelayAction(0.7f, () =>
                        {
                            SoundManager.Instance.PlayOneShotSe(SoundConst.ENEMY_HAMMER_SMASH);
                            // Lava and body effects are placed at the soldier's position as of the
                            // callback, and each hides after its own animation length.
                            var hamerSmashEffect = EffectPool.Instance.GetEffect(ResourceManager.LAVA);
                            DOTween.Sequence().AppendInterval(hamerSmashEffect.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() => { hamerSmashEffect.SetActive(false); });
                            hamerSmashEffect.transform.position = transform.position;

                            var hamerSmashBody = EffectPool.Instance.GetEffect(ResourceManager.HAMER_SMASH_BODY);
                            DOTween.Sequence().AppendInterval(hamerSmashBody.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() => { hamerSmashBody.SetActive(false); });
                            hamerSmashBody.transform.position = transform.position;
                        });
                        break;
                    case "Eartquake":
                        // The entry is copied to a local so the delayed lambda uses this skill.
                        // Capturing the loop index would read i after the loop has ended, which is
                        // past the array's end.
                        SkillData skillData = bulletData.Skills[i];
                        DelayAction(0.7f, () =>
                        {
                            SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_STONE_CIRCLE_EXPLOSION);
                            EarthwakeEffect.SetActive(true);
                            DOTween.Sequence().AppendInterval(EarthwakeEffect.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() => { EarthwakeEffect.SetActive(false); });

                            if (skillData.Targets != null)
                            {
                                foreach (var targetId in skillData.Targets)
                                {
                                    // Targets are looked up after the delay, so any that died in
                                    // the meantime resolve to null and are skipped.
                                    var target = CampaignScene.Instance.GetAliveObject(targetId);
                                    if (null != target)
                                    {
                                        target.GetComponent<AliveObject>().Stun(skillData.AffectDuration);
                                    }
                                }
                            }
                        });
                        break;
                }
            }
        }
    }
}
