/*
 * Jorah Mormont's hero class handles two named skills after stopping movement and resetting the
 * attack and walk state. Courage plays its sound and clip, then applies a buff lasting the skill's
 * AffectDuration to every target id that resolves to a live object. Retribution only plays its
 * sound and clip.
 */
using DG.Tweening;
using TowerDefense.Data;
using UnityEngine;

public class JorahMormont : BaseHero
{
    public override void PlaySkill(BulletData bulletData)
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
                    case "Courage":
                        //勇气
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_COURAGE);
                        GetComponent<Animator>().Play("Attack1", -1, 0f);
                        if (bulletData.Skills[i].Targets != null)
                        {
                            foreach (int targetId in bulletData.Skills[i].Targets)
                            {
                                AliveObject aliveObj = CampaignScene.Instance.GetAliveObject(targetId);
                                if (aliveObj != null)
                                {
                                    // Each live target gets the same duration, taken from this
                                    // skill entry rather than from the message.
                                    aliveObj.Courage(bulletData.Skills[i].AffectDuration);
                                }
                            }
                        }
                        break;
                    case "Retribution":
                        //应报复
                        SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_RETRIBUTION);
                        // No targets are read for Retribution.
                        GetComponent<Animator>().Play("Attack2", -1, 0f);
                        break;
                }
            }
        }
    }
}
