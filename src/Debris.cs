/*
 * Flies a bullet along a Bezier curve from its start, through a mid point, to its end. Each frame
 * the end is reset to the target's receive position, so the shot follows a moving target. On
 * arrival the bullet triggers the "explosion" animation and runs OnBulletFireComplete once.
 * GenerateChildBomb spawns one DEBRIS_CHILD bullet from the current position toward each skill
 * target that is still alive.
 */
using DG.Tweening;
using TowerDefense.Data;
using UnityEngine;

public class Debris : BaseBullet
{
    private float bonusTime;
    private float decreaseDelta;

    protected override void ResetBullet()
    {
        base.ResetBullet();
        bonusTime = 0;
    }

    protected override void Update()
    {
        base.Update();

        if (_isFiring)
        {
            if (_counter < _targetTime)
            {
                if (_targetObj != null)
                {
                    _endPos = _targetObj.GetBulletReceivePos();
                }
                // bonusTime adds to the frame's progress. It grows while the bullet descends and
                // shrinks while it climbs, and ResetBullet sets it back to zero for reuse.
                _counter += Time.deltaTime + bonusTime;
                // Clamping to _targetTime makes the last step land exactly on the end point (t =
                // 1), and the next frame then takes the finish branch.
                if (_counter > _targetTime)
                {
                    _counter = _targetTime;
                }
                Vector3 moveTargetPos = Utils.GetPointInBezierPath(_startPos, _midPos, _endPos, _counter / _targetTime);
                if (moveTargetPos.y > transform.position.y)
                {
                    bonusTime -= decreaseDelta;
                }
                else
                {
                    bonusTime += decreaseDelta;
                }
                Vector3 delta = transform.position - moveTargetPos;

                transform.position = moveTargetPos;
                transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg + 90, Vector3.forward);
            }
            else
            {
                transform.rotation = Quaternion.identity;
                GetComponent<Animator>().SetTrigger("explosion");
                if (OnBulletFireComplete != null)
                {
                    OnBulletFireComplete();
                    // Clearing the handler after invoking it stops these callbacks from running
                    // again on this instance.
                    OnBulletFireComplete = null;
                }
                _isFiring = false;
            }
        }
    }

    public void GenerateChildBomb(float bulletSpeed, SkillData skill)
    {
        if (skill.Targets != null)
        {
            foreach (var target in skill.Targets)
            {
                var obj = CampaignScene.Instance.GetAliveObject(target);
                if (obj != null)
                {
                    var bullet = BulletPool.Instance.GetBullet(Type.DEBRIS_CHILD);
                    bullet.transform.rotation = Quaternion.identity;
                    bullet.transform.position = transform.position;
                    // Flight time is distance / speed / 2; for example, 6 units at speed 3 gives 1
                    // second.
                    bullet.FireTo(Vector3.Distance(transform.position, obj.transform.position) / bulletSpeed / 2f, obj.transform.position, obj);
                    bullet.OnBulletFireComplete += () =>
                    {
                        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_BOMBARD_EXPLOSION);
                    };
                }
            }
        }
    }
}
