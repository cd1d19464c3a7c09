/*
 * Soldier whose DeathStrike skill plays the "hit_2" animation and, one second later, shows a
 * pooled impact effect at its own position.
 */
using DG.Tweening;
using TowerDefense.Data;
using UnityEngine;

public class KingRock : BaseSoldier
{
    protected override void Init()
    {

    }

    /// <summary>
    /// Stops and clears the walk flag before handling the skill list in order.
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
                    case "DeathStrike":

                        // Restarts "hit_2" from time 0. Resetting "attack" next keeps a queued
                        // basic attack from overriding it.
                        GetComponent<Animator>().Play("hit_2", -1, 0);
                        _animator.ResetTrigger("attack");
                        DelayAction(1f, () =>
                        {
                            // The effect is hidden after one play of its animator's current state.
                            var deathStrike = EffectPool.Instance.GetEffect(ResourceManager.DEATH_STRIKE);
                            DOTween.Sequence().AppendInterval(deathStrike.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() => { deathStrike.SetActive(false); });
                            deathStrike.transform.position = transform.position;
                        });
                        break;
                }
            }
        }
    }
}
