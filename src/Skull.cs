/*
 * Moves a skull projectile in a straight line toward a target position that is refreshed each
 * frame, without rotating it. The SkullRay child is shown while firing and hidden on reset. On
 * arrival the skull fires its "explosion" trigger and invokes OnBulletFireComplete.
 */
using DG.Tweening;
using UnityEngine;

public class Skull : BaseBullet
{
    public GameObject SkullRay;

    protected override void ResetBullet()
    {
        base.ResetBullet();
        SkullRay.SetActive(false);
    }

    public override void FireTo(float time, Vector3 targetPos, AliveObject targetObj = null)
    {
        base.FireTo(time, targetPos, targetObj);
        SkullRay.SetActive(true);
    }

    protected override void Update()
    {
        if (_isFiring)
        {
            if (_counter < _targetTime)
            {
                if (_targetObj != null)
                {
                    _endPos = _targetObj.GetBulletReceivePos();
                }
                _counter += Time.deltaTime;
                // Vector3.Lerp clamps t, so a _counter that overshoots _targetTime still leaves
                // the skull on the end point.
                Vector3 moveTargetPos = Vector3.Lerp(_startPos, _endPos, _counter / _targetTime);

                transform.position = moveTargetPos;
            }
            else
            {
                GetComponent<Animator>().SetTrigger("explosion");
                if (OnBulletFireComplete != null)
                {
                    OnBulletFireComplete();
                }
                _isFiring = false;
            }
        }
    }
}
