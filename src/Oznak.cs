/*
 * Ranged soldier that fires one pooled bolt of its own bullet type at the blocked target, no more
 * often than once every atkSpeed seconds.
 */
using TowerDefense.Data;
using UnityEngine;

public class Oznak : BaseSoldier
{
    protected override void Init()
    {

    }

    /// <summary>
    /// The timestamp is updated before base.Attack, so a shot counts toward the cooldown even if
    /// later steps fail. Flight time is distance over bulletSpeed.
    /// </summary>
    public override void Attack()
    {
        if (Time.time - _lastAttackTime < SoldierSpec.atkSpeed)
        {
            return;
        }

        _lastAttackTime = Time.time;
        base.Attack();

        var bullet = BulletPool.Instance.GetBullet(BaseBullet.Type.GIAO);
        bullet.transform.rotation = Quaternion.Euler(Vector3.forward * 90);
        bullet.transform.position = GetBulletAppearPos();
        bullet.FireTo(Vector3.Distance(GetBulletAppearPos(), _targetBlocked.GetBulletReceivePos()) / SoldierSpec.bulletSpeed, _targetBlocked.GetBulletReceivePos(), _targetBlocked);
    }
}
