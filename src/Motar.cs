/*
 * Flies a mortar shell to its target along either a straight Lerp path or a Bezier curve through
 * _midPos, chosen by StraightPath. Each frame it re-reads the target's receive position. On
 * arrival it places a MOTAR_EXPLOSION effect 0.1 units below the shell and hides that effect after
 * one length of its current animation. It then calls OnBulletFireComplete and disables the shell.
 */
using DG.Tweening;
using UnityEngine;

public class Motar : BaseBullet
{
    public bool StraightPath;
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
                // bonusTime adds to the progress while the shell falls and takes from it while the
                // shell climbs; ResetBullet sets it back to zero between uses.
                _counter += Time.deltaTime + bonusTime;
                if (_counter > _targetTime)
                {
                    _counter = _targetTime;
                }
                Vector3 moveTargetPos = Vector3.zero;
                if (StraightPath)
                {
                    moveTargetPos = Vector3.Lerp(_startPos, _endPos, _counter / _targetTime);
                }
                else
                {
                    moveTargetPos = Utils.GetPointInBezierPath(_startPos, _midPos, _endPos, _counter / _targetTime);
                }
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
                // delta points backwards along the path, so adding 180 degrees turns the shell to
                // face its direction of travel.
                transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg + 180, Vector3.forward);
            }
            else
            {
                GameObject motarExplosion = EffectPool.Instance.GetEffect(ResourceManager.MOTAR_EXPLOSION);
                DOTween.Sequence()
                .AppendInterval(motarExplosion.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length)
                .AppendCallback(() =>
               {
                   motarExplosion.SetActive(false);
               });

                motarExplosion.transform.position = transform.position + Vector3.down * 0.1f;

                if (OnBulletFireComplete != null)
                {
                    OnBulletFireComplete();
                }
                // Clearing _isFiring before DisableBullet keeps the finish branch from running a
                // second time.
                _isFiring = false;

                DisableBullet();
            }
        }
    }
}
