/*
 * Soldier with two skills. BloodDrain shows a pooled effect on each listed soldier. DeathAura
 * activates a child effect for the skill's duration. While the aura is visible, basic attacks are
 * suppressed.
 */
using DG.Tweening;
using TowerDefense.Data;
using UnityEngine;

public class Ramsay : BaseSoldier
{

    /// <summary>
    /// Child effect whose active state is read by Attack as the aura-running flag.
    /// </summary>
    public GameObject DeathAuraEffect;

    protected override void Init()
    {

    }

    /// <summary>
    /// Basic attacks run only while the aura is hidden.
    /// </summary>
    public override void Attack()
    {
        if (!DeathAuraEffect.activeSelf)
        {
            base.Attack();
        }
    }

    public override void PlaySkill(BulletData bulletData)
    {
        base.PlaySkill(bulletData);

        StopMove();
        _animator.ResetTrigger("attack");
        _animator.SetBool("walk", false);

        if (null != bulletData.Skills && bulletData.Skills.Length > 0)
        {
            for (int i = 0; i < bulletData.Skills.Length; i++)
            {
                switch (bulletData.Skills[i].Name)
                {
                    case "BloodDrain":
                        SoundManager.Instance.PlayOneShotSe(SoundConst.ENEMY_BLOOD_RAIN);
                        GetComponent<Animator>().Play("hit_2", -1, 0);
                        if (bulletData.Skills[i].Targets != null)
                        {
                            foreach (var targetId in bulletData.Skills[i].Targets)
                            {
                                // Targets here are looked up as soldiers, not as living objects in
                                // general.
                                var target = CampaignScene.Instance.GetSoldier(targetId);

                                if (null != target)
                                {
                                    // The effect variable is declared inside the loop, so each
                                    // closure hides its own effect. Each effect sits 0.1 units
                                    // above its target.
                                    var bloodDrain = EffectPool.Instance.GetEffect(ResourceManager.BLOOD_DRAIN);
                                    bloodDrain.transform.position = target.transform.position + Vector3.up * 0.1f;
                                    DOTween.Sequence().AppendInterval(bloodDrain.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() => { bloodDrain.SetActive(false); });
                                }
                            }
                        }
                        break;
                    case "DeathAura":
                        SoundManager.Instance.PlayOneShotSe(SoundConst.ENEMY_DEATH_AURA);
                        GetComponent<Animator>().Play("hit_2", -1, 0);
                        DeathAuraEffect.SetActive(true);
                        // The duration is evaluated when DelayAction is called, so the loop index
                        // is not captured. The aura turns off after Duaration seconds.
                        DelayAction(bulletData.Skills[i].Duaration, () => { DeathAuraEffect.SetActive(false); });
                        break;
                }
            }
        }
    }
}
