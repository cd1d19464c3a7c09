/*
 * Soldier whose ThrowMultiNets skill plays a special attack animation and nets every listed living
 * target for the skill's AffectDuration.
 */
using TowerDefense.Data;
using UnityEngine;

public class IronBorn : BaseSoldier
{
    protected override void Init()
    {

    }

    /// <summary>
    /// Stops movement before reading the skill list, in order.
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
                    case "ThrowMultiNets":
                        // Resetting "attack" drops any pending basic-attack trigger, so it does
                        // not fire right after the skill animation.
                        _animator.SetTrigger("attack1");
                        _animator.ResetTrigger("attack");

                        if (bulletData.Skills[i].Targets != null)
                        {
                            foreach (var targetId in bulletData.Skills[i].Targets)
                            {
                                // Ids that no longer resolve to a living object are skipped.
                                var target = CampaignScene.Instance.GetAliveObject(targetId);
                                if (null != target)
                                {
                                    target.GetComponent<AliveObject>().Neted(bulletData.Skills[i].AffectDuration);
                                }
                            }
                        }
                        break;
                }
            }
        }
    }
}
