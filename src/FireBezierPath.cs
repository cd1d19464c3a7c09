/*
 * Moves the object along a Bezier curve from a start point to an end point over a set time, using
 * a control point raised above their midpoint. StartFire sets up the curve and arms the motion,
 * and Update advances it each frame while rotating the object along its motion. When the time runs
 * out, the optional callback runs once.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class FireBezierPath : MonoBehaviour {
    private Action OnComplete;

    private float _counter;
    private Vector3 _startPos;
    private Vector3 _endPos;
    private Vector3 _midPos;
    private float _rotateAngle;

    private bool firing;

    private float TargetTime = 0.3f;

    public void StartFire(Vector3 startPos, Vector3 endPos, float deltaMid, float time, Action onComplete = null, float rotateAngle = 0) {
        transform.position = startPos;

        OnComplete = onComplete;

        TargetTime = time;
        _counter = 0;

        _rotateAngle = rotateAngle;

        _startPos = startPos;
        _endPos = endPos;
        // The control point is the midpoint lifted by deltaMid, e.g. start (0,0), end (4,0) and
        // deltaMid 2 give (2,2).
        _midPos = Vector3.Lerp(_startPos, _endPos, 0.5f);
        _midPos.y += deltaMid;

        firing = true;
    }

    void Update() {
        if (!firing) return;
        if (_counter < TargetTime) {
            _counter += Time.deltaTime;

            // Clamping makes the last moving frame use t = 1, so the object lands exactly on
            // _endPos.
            if (_counter > TargetTime) _counter = TargetTime;

            var pos = Vector3.zero;
            pos = Utils.GetPointInBezierPath(_startPos, _midPos, _endPos, _counter / TargetTime);

            // diff runs from the new point back to the old one, so the angle points opposite to
            // travel before _rotateAngle is added.
            var diff = transform.position - pos;
            transform.position = pos;
            transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg + _rotateAngle, Vector3.forward);
        }
        else {
            // The callback fires on the frame after the end is reached, and clearing firing first
            // keeps it from firing again; with a time of 0 this branch runs on the first frame and
            // nothing moves.
            firing = false;
            Debug.Log("FireBezierPath " + TargetTime);
            if (OnComplete != null) OnComplete();
        }
    }
}
