/*
 * Flies a bomb along a straight line or a Bezier arc, its rotation offset by RotateAngle, and on
 * arrival plays its explosion trigger. It does not disable itself; BaseBullet.Update does that two
 * seconds after arrival.
 */
using DG.Tweening;
using UnityEngine;

public class Bomb : BaseBullet {
    public bool StraightPath;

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

                // Clamped so the final step lands exactly on the end point.
                _counter += Time.deltaTime + bonusTime;
                if (_counter > _targetTime) {
                    _counter = _targetTime;
                }

                var pos = Vector3.zero;
                if (StraightPath) {
                    pos = Vector3.Lerp(_startPos, _endPos, _counter / _targetTime);
                } else {
                    pos = Utils.GetPointInBezierPath(_startPos, _midPos, _endPos, _counter / _targetTime);
                }

                if (pos.y > transform.position.y) {
                    bonusTime -= decreaseDelta;
                } else {
                    bonusTime += decreaseDelta;
                }
                var dir = transform.position - pos;

                transform.position = pos;
                // dir points from the new position back to the old one, and RotateAngle is added
                // to its angle in degrees.
                transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + RotateAngle, Vector3.forward);
            } else {
                transform.rotation = Quaternion.identity;
                GetComponent<Animator>().SetTrigger("explosion");
                if (OnBulletFireComplete != null) {
                    // The callback is invoked on arrival but not cleared.
                    OnBulletFireComplete();
                }
                _isFiring = false;
            }
        }
    }
}
