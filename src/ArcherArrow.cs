/*
 * Flies an arrow along a quadratic Bezier arc through BaseBullet's start, control and end points,
 * re-aiming each frame at a tracked target. When the flight time runs out it swaps to the decal
 * sprite, fades out over two seconds, then disables itself.
 */
using DG.Tweening;
using UnityEngine;

public class ArcherArrow : BaseBullet {
    private float bonusTime;
    private float decreaseDelta;
    
    protected override void ResetBullet() {
        base.ResetBullet();
        bonusTime = 0;
    }

    protected override void Update() {
        if (_isFiring) {
            if (_counter < _targetTime) {
                if (_targetObj != null) {
                    _endPos = _targetObj.GetBulletReceivePos();
                }

                // bonusTime is added to each step and adjusted by decreaseDelta as the arrow rises
                // or falls. The clamp makes the last step land on t = 1: in a 0.5 s flight, 0.48
                // plus 0.05 becomes 0.5.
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
                GetComponent<SpriteRenderer>().sprite = DecalBulletSprite;
                DelayAction(2, () => {
                    GetComponent<SpriteRenderer>().DOKill(true);
                    DisableBullet();
                });                
                GetComponent<SpriteRenderer>().DOFade(0, 2);
                if (OnBulletFireComplete != null) {
                    // The callback is cleared after its single call, so a later frame cannot
                    // invoke it again.
                    OnBulletFireComplete();
                    OnBulletFireComplete = null;
                }
                _isFiring = false;
            }
        }

        base.Update();
    }
}
