/*
 * Soldier whose AxeSwing skill plays "hit_2", flashes a child effect between 0.8 and 1.6 seconds,
 * and stuns the listed targets at once.
 */
using DG.Tweening;
using TowerDefense.Data;
using UnityEngine;

public class WingedKnight : BaseSoldier
{

    /// <summary>
    /// Child effect toggled on and off by the AxeSwing tween sequence.
    /// </summary>
    public GameObject AxeSwingEffect;

    protected override void Init()
    {

    }

    /// <summary>
    /// Stops and clears the walk flag before handling skills in order.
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
                    case "AxeSwing":
                        _animator.ResetTrigger("attack");
                        GetComponent<Animator>().Play("hit_2", -1, 0);
                        // The effect turns on 0.8 seconds after the call and off 0.8 seconds after
                        // that. The stun below is not delayed, so it applies before the effect
                        // appears.
                        DOTween.Sequence().AppendInterval(0.8f).AppendCallback(() => { AxeSwingEffect.SetActive(true); }).AppendInterval(0.8f).AppendCallback(() => { AxeSwingEffect.SetActive(false); });
                        if (bulletData.Skills[i].Targets != null)
                        {
                            foreach (var targetId in bulletData.Skills[i].Targets)
                            {
                                // Missing or dead ids are skipped, and each living target is
                                // stunned for AffectDuration.
                                var target = CampaignScene.Instance.GetAliveObject(targetId);
                                if (null != target)
                                {
                                    target.GetComponent<AliveObject>().Stun(bulletData.Skills[i].AffectDuration);
                                }
                            }
                        }
                        break;
                }
            }
        }
    }
}
