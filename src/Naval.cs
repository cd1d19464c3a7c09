/*
 * Ship unit that fires artillery on a cooldown and halts near obstacles until its CarrySoldiers
 * skill runs. The skill sets isPlayedSkill, which turns off the obstacle stop and all incoming
 * damage and sends the ship back along its reverted path. Each Update after movement destroys the
 * ship once it reaches the last path index.
 */
using System.Timers;
using TowerDefense.Data;
using UnityEngine;

public class Naval : BaseSoldier
{
    /// <summary>
    /// False until CarrySoldiers runs. Init resets it, and it gates both obstacle stops and damage.
    /// </summary>
    private bool isPlayedSkill;
    protected override void Init()
    {
        isPlayedSkill = false;
    }

    /// <summary>
    /// Same cooldown gate as other ranged units. A bulletSpeed of zero or below gives a flight time
    /// of 0.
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

    protected override void Update()
    {
        if (!isPlayedSkill)
        {
            foreach (MapObstacle obj in CampaignScene.Instance.ListObstacles)
            {
                // The 0.25 margin stops the ship a quarter unit before the obstacle's radius, not
                // at its edge.
                if (Vector2.Distance(transform.position, obj.position) <= obj.radius + 0.25f)
                {
                    StopMove();
                    return;
                }
            }
        }

        base.Update();

        // With a path of 10 points, the ship is destroyed once CurrentPathIndex reaches 9.
        if (null != MovePath && CurrentPathIndex >= MovePath.Count - 1)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// After the skill has played, hits are ignored entirely.
    /// </summary>
    public override void GetHit(int hp)
    {
        if (!isPlayedSkill)
        {
            base.GetHit(hp);
        }
    }

    public override void PlaySkill(BulletData bulletData)
    {
        base.PlaySkill(bulletData);
        _animator.SetBool("walk", false);

        if (null != bulletData.Skills && bulletData.Skills.Length > 0)
        {
            for (int i = 0; i < bulletData.Skills.Length; i++)
            {
                switch (bulletData.Skills[i].Name)
                {
                    case "CarrySoldiers":
                        // Unlike most soldiers, this skill does not call StopMove. The path is
                        // reverted and movement resumes from two indices past the current one.
                        isPlayedSkill = true;
                        RevertPath();
                        MovePathFromIndex(CurrentPathIndex + 2);
                        break;
                }
            }
        }
    }
}
