/*
 * Ranged soldier that fires pooled artillery shots on a cooldown and halts whenever it stands
 * inside an obstacle's radius.
 */
using TowerDefense.Data;
using UnityEngine;

public class LongShips : BaseSoldier
{
    protected override void Init()
    {

    }

    /// <summary>
    /// Skips the shot if fewer than atkSpeed seconds have passed since the last one: with atkSpeed
    /// 2, a shot at 10.0 blocks calls until 12.0. A bulletSpeed of zero or below gives a flight
    /// time of 0 instead of a division by zero.
    /// </summary>
    public override void Attack()
    {
        if (Time.time - _lastAttackTime < SoldierSpec.atkSpeed)
        {
            return;
        }

        _lastAttackTime = Time.time;
        base.Attack();

        var bullet = BulletPool.Instance.GetBullet(BaseBullet.Type.ARTILLERY);
        bullet.transform.rotation = Quaternion.Euler(Vector3.forward * 90);
        bullet.transform.position = GetBulletAppearPos();

        bullet.FireTo(SoldierSpec.bulletSpeed <= 0 ? 0 : Vector3.Distance(GetBulletAppearPos(), _targetBlocked.GetBulletReceivePos()) / SoldierSpec.bulletSpeed, _targetBlocked.GetBulletReceivePos(), _targetBlocked);
    }

    /// <summary>
    /// Being within any obstacle's radius stops movement and skips base.Update for the whole frame.
    /// </summary>
    protected override void Update()
    {
        foreach (MapObstacle obj in CampaignScene.Instance.ListObstacles)
        {
            if (Vector2.Distance(transform.position, obj.position) <= obj.radius)
            {
                StopMove();
                return;
            }
        }

        base.Update();
    }
}
