/*
 * Moves a bolt in a straight line from its start toward a target position that is refreshed each
 * frame, turning the bolt along its motion. On arrival it fires the animator's "explosion" trigger
 * if that parameter exists; otherwise it disables the bullet at once. It then invokes
 * OnBulletFireComplete.
 */
using DG.Tweening;
using UnityEngine;

public class MageBolt : BaseBullet
{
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
                _counter += Time.deltaTime;
                // _counter is not clamped, so on the final frame t can exceed 1; Vector3.Lerp
                // clamps t, which keeps the bolt on the end point.
                Vector3 moveTargetPos = Vector3.Lerp(_startPos, _endPos, _counter / _targetTime);

                Vector3 delta = moveTargetPos - transform.position;

                transform.position = moveTargetPos;
                transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg, Vector3.forward);
            }
            else
            {
                if (Utils.HasParameter("explosion",GetComponent<Animator>()))
                {
                    transform.rotation = Quaternion.identity;
                    GetComponent<Animator>().SetTrigger("explosion");
                }
                else
                {
                    DisableBullet();
                }
                if (OnBulletFireComplete != null)
                {
                    OnBulletFireComplete();
                }
                _isFiring = false;
            }
        }
    }
}
