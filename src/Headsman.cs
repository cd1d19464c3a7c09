/*
 * Drives a melee soldier whose skill restarts its hit animation and, for DeathStrike, spawns a
 * pooled impact effect a second later at the soldier's position.
 */
using TowerDefense.Data;
using DG.Tweening;
using UnityEngine;

public class Headsman : BaseSoldier
{
    protected override void Init()
    {

    }

    /// <summary>
    /// Stops, triggers a normal attack, then forces the "hit" state to restart from time 0. Skills
    /// are read in array order.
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
                    case "DeathStrike":
                        // The effect's position is read when the 1-second delay ends, so it lands
                        // where the soldier stands then. It is hidden after one play of its
                        // animation.
                        DelayAction(1f, () =>
                        {
                            var hamerSmashEffect = EffectPool.Instance.GetEffect(ResourceManager.DEATH_STRIKE);
                            DOTween.Sequence().AppendInterval(hamerSmashEffect.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() => { hamerSmashEffect.SetActive(false); });
                            hamerSmashEffect.transform.position = transform.position;
                        });
                        break;
                }
            }
        }
    }
}
