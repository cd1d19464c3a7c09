/*
 * Same Bezier flight as Bomb without the straight-line option or RotateAngle: it tracks its
 * target, reaches the end when _counter clamps to _targetTime, then resets rotation and fires the
 * explosion trigger. Disabling is left to BaseBullet.Update two seconds later.
 */
using DG.Tweening;
using UnityEngine;

public class BustArrow : BaseBullet {
    private float bonusTime;
    private float decreaseDelta;

    protected override void ResetBullet() {
        base.ResetBullet();
        bonusTime = 0;
    }

    protected override void Update() {
        base.Update();
        if (_isFiring) {
            if (_counter < _targetTime) {
                if (_targetObj != null) {
                    _endPos = _targetObj.GetBulletReceivePos();
                }

                // bonusTime shifts each step, adjusted by decreaseDelta depending on whether the
                // arrow is rising or falling.
                _counter += Time.deltaTime + bonusTime;
                if (_counter > _targetTime) {
                    _counter = _targetTime;
                }

                var pos = Utils.GetPointInBezierPath(_startPos, _midPos, _endPos, _counter / _targetTime);
                if (pos.y > transform.position.y) {
                    bonusTime -= decreaseDelta;
                } else {
                    bonusTime += decreaseDelta;
                }
                var dir = transform.position - pos;
                transform.position = pos;
                transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg, Vector3.forward);
            } else {
                transform.rotation = Quaternion.identity;
                GetComponent<Animator>().SetTrigger("explosion");
                if (OnBulletFireComplete != null) {
                    // Invoked on arrival and left assigned.
                    OnBulletFireComplete();
                }
                _isFiring = false;
            }
        }
    }
}
