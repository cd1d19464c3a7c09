/*
 * Moves the bullet in a straight line to its target, facing along the direction of travel.
 */
using UnityEngine;

public class Barrage : BaseBullet {
    protected override void Update() {
        base.Update();

        if (_isFiring) {
            if (_counter < _targetTime) {
                if (_targetObj != null) {
                    _endPos = _targetObj.GetBulletReceivePos();
                }

                // Not clamped; Vector3.Lerp clamps t to 1, so an overshoot still lands on the end
                // point.
                _counter += Time.deltaTime;
                var pos = Vector3.Lerp(_startPos, _endPos, _counter / _targetTime);
                var dir = pos - transform.position;
                transform.position = pos;
                transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg, Vector3.forward);
            } else {
                DisableBullet();
                if (OnBulletFireComplete != null) {
                    OnBulletFireComplete();
                }
                _isFiring = false;
                // Hides the sprite after DisableBullet, which had reset its alpha to 1.
                var color = GetComponent<SpriteRenderer>().color;
                color.a = 0;
                GetComponent<SpriteRenderer>().color = color;
            }
        }
    }
}
