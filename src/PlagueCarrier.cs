/*
 * Walks the object through a list of waypoints from MapHelper, starting at a given index and
 * heading for each next point once within 0.004 units of the current one. The object is
 * deactivated at the end of the path or after the given duration, whichever comes first.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

public class PlagueCarrier : MonoBehaviour {
    public int NumEffect = 4;
    private float MoveSpeed;
    private List<Vector3> _movePath;
    private Vector3 _targetPos;
    private int _currentPathIndex;

    public void StartMove(int pathId, bool isRever, int nextPointId, float moveSpeed, float duration) {
        MoveSpeed = moveSpeed;

        // pathId packs two numbers, e.g. 305 becomes 3 and 5 through integer division and
        // remainder.
        SetPath(MapHelper.GetListPath(Mathf.FloorToInt(pathId / 100), pathId % 100, isRever));
        MovePathFromIndex(nextPointId);
        DOTween.Sequence()
            .AppendInterval(duration)
            .AppendCallback(delegate { HideEFfect(); });
    }

    private void SetPath(List<Vector3> path) {
        _movePath = path;
    }

    private void MovePathFromIndex(int index) {
        // The index must be inside the path or the list access throws.
        MoveTo(_movePath[index]);
        _currentPathIndex = index;
    }

    private void MoveTo(Vector3 pos) {
        _targetPos = pos;
    }

    private int GetNextPointId() {
        if (_movePath == null || _movePath.Count == 0) return -1;
        // -1 marks the last waypoint, which makes Update hide the object.
        if (_currentPathIndex + 1 < _movePath.Count) return _currentPathIndex + 1;
        return -1;
    }

    // Update is called once per frame
    private void Update() {
        // Vector2.Distance compares only x and y, so a gap in z does not stop arrival.
        if (Vector2.Distance(transform.position, _targetPos) > 0.004f) {
            transform.position = Vector3.MoveTowards(transform.position, _targetPos, Time.deltaTime * MoveSpeed);
        }
        else {
            if (GetNextPointId() >= 0) {
                _currentPathIndex = GetNextPointId();
                MoveTo(_movePath[_currentPathIndex]);
            }
            else HideEFfect();
        }
    }

    private void HideEFfect() {
        gameObject.SetActive(false);
    }
}
