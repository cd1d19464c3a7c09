/*
 * Soldier with two skills that play a special attack, clear the blocked target and sound after
 * half a second. FrozenStomping also freezes the listed towers through a coroutine one second
 * later.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using TowerDefense.Unit;
using TowerDefense.Data;

public class MagNuk : BaseSoldier
{
    protected override void Init()
    { }

    /// <summary>
    /// Both skills null _targetBlocked, so the soldier no longer holds its current melee target
    /// after the skill.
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
                    case "ChewAndSwallow":
                        DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() => { SoundManager.Instance.PlayOneShotSe(SoundConst.ENEMY_CHEW_AND_SWALLOW); });
                        _animator.SetTrigger("attack1");
                        _animator.ResetTrigger("attack");
                        _targetBlocked = null;
                        break;
                    case "FrozenStomping":
                        DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() => { SoundManager.Instance.PlayOneShotSe(SoundConst.ENEMY_FROZEN_STOMPING); });
                        _animator.SetTrigger("attack1");
                        _animator.ResetTrigger("attack");
                        _targetBlocked = null;
                        // Arguments are evaluated now, so the coroutine keeps this entry's bullet
                        // count and tower ids after the loop moves on.
                        StartCoroutine(FreezeTower(1, bulletData.Skills[i].NumOfBullet, bulletData.Skills[i].Targets));

                        break;
                }
            }
        }
    }

    /// <summary>
    /// Waits delay seconds, then freezes each listed tower that still exists, passing numOfTap
    /// through. A null or empty list does nothing.
    /// </summary>
    IEnumerator FreezeTower(int delay, int numOfTap, int[] listTowerId)
    {
        yield return new WaitForSeconds(delay);
        if (listTowerId != null && listTowerId.Length > 0)
        {
            foreach (var targetId in listTowerId)
            {
                BaseTower freezeTower = CampaignScene.Instance.GetTower(targetId);
                if (null != freezeTower)
                {
                    freezeTower.Freeze(numOfTap);
                }
            }
        }
    }
}
