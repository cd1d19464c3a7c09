/*
 * Ranged soldier that fires pooled lightning bolts on a cooldown. Its Storming skill places a
 * timed storm effect at the target point and disables taps on the listed towers for the same
 * duration.
 */
using TowerDefense.Data;
using UnityEngine;

public class Merlings : BaseSoldier
{
    protected override void Init()
    {

    }

    /// <summary>
    /// Returns early until atkSpeed seconds have passed since the last shot. Flight time is
    /// distance divided by bulletSpeed, for example 2 units at speed 4 gives 0.5 seconds.
    /// </summary>
    public override void Attack()
    {
        if (Time.time - _lastAttackTime < SoldierSpec.atkSpeed)
        {
            return;
        }

        _lastAttackTime = Time.time;
        base.Attack();

        var bullet = BulletPool.Instance.GetBullet(BaseBullet.Type.LIGHTING_BOLT);
        bullet.transform.rotation = Quaternion.Euler(Vector3.forward * 90);
        bullet.transform.position = GetBulletAppearPos();
        bullet.FireTo(Vector3.Distance(GetBulletAppearPos(), _targetBlocked.GetBulletReceivePos()) / SoldierSpec.bulletSpeed, _targetBlocked.GetBulletReceivePos(), _targetBlocked);
    }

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
                    // Forces "hit_1" from time 0 and resets "attack" so a queued basic attack does
                    // not cut in.
                    case "Storming":
                        GetComponent<Animator>().Play("hit_1", -1, 0);
                        _animator.ResetTrigger("attack");
                        var stormEffect = EffectPool.Instance.GetEffect(ResourceManager.STORM);
                        // Duaration sets both the storm's lifetime here and the tower tap lock
                        // below.
                        stormEffect.GetComponent<Storm>().SetTimeLife(bulletData.Skills[i].Duaration);
                        stormEffect.transform.position = bulletData.targetPos;

                        if (bulletData.Skills[i].Targets != null)
                        {
                            foreach (var targetId in bulletData.Skills[i].Targets)
                            {
                                // Targets are resolved as towers here, not as living units; ids
                                // with no tower are skipped.
                                var target = CampaignScene.Instance.GetTower(targetId);
                                if (null != target)
                                {
                                    target.DisableTap(bulletData.Skills[i].Duaration);
                                }
                            }
                        }
                        break;
                }
            }
        }
    }
}
