/*
 * A hero that shoots pooled arrows and plays the MultiShoot and CallOfTheWild skills. Attack
 * enforces its own cooldown: it returns early unless atkSpeed seconds have passed since the last
 * shot, and it records the time before calling the base attack and firing.
 */
using TowerDefense;
using UnityEngine;

public class Ygritte : BaseHero
{
    public override void Attack()
	{
        // atkSpeed works as seconds between shots. With 1.5, a call 1.2 s after the last shot does
        // nothing and leaves _lastAttackTime unchanged.
        if (Time.time - _lastAttackTime < SoldierSpec.atkSpeed)
        {
            return;
        }
        _lastAttackTime = Time.time;
        base.Attack ();
		// The arrow leaves at once and flies for distance divided by bulletSpeed seconds.
		BaseBullet bullet = BulletPool.Instance.GetBullet(BaseBullet.Type.ARROW);
		bullet.transform.position = GetBulletAppearPos();
        bullet.FireTo(Vector3.Distance(GetBulletAppearPos(), _targetBlocked.GetBulletReceivePos()) / SoldierSpec.bulletSpeed, _targetBlocked.GetBulletReceivePos(), _targetBlocked);
	}
    public override void PlaySkill(TowerDefense.Data.BulletData bulletData)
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
                    case "MultiShoot":
                        _animator.Play("Attack1", -1, 0);
                        // The sound plays only when a target list exists. Each arrow aims at the
                        // enemy's transform position, not its receive point, and uses the skill's
                        // Duaration as its flight time.
                        if (bulletData.Skills[i].Targets != null)
                        {
                            SoundManager.Instance.PlayOneShotSe(SoundConst.HERO_MULTI_SHOOT);
                            foreach (int enemyId in bulletData.Skills[i].Targets)
                            {
                                AliveObject enemy = CampaignScene.Instance.GetAliveObject(enemyId);
                                if(enemy != null)
                                {
                                    BaseBullet bullet = BulletPool.Instance.GetBullet(BaseBullet.Type.ARROW);
                                    bullet.transform.position = GetBulletAppearPos();
                                    bullet.FireTo(bulletData.Skills[i].Duaration, enemy.transform.position, enemy);
                                }
                            }
                        }
                        break;
                    case "CallOfTheWild":
                        // Only restarts the animation; no effect is started from here.
                        _animator.Play("Attack3", -1, 0);
                        break;
                }
            }
        }
    }

}
