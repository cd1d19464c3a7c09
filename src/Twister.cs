/*
 * A soldier that plays its looping sound each frame and walks its path at its spec's move speed.
 * On death it waits for the death animation's length, then leaves the campaign list and is
 * destroyed, and the sound stops on destroy.
 */
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class Twister : BaseSoldier {
    protected override void Init() {
    }

    public override void Dead() {
        _animator.SetBool("dead", true);
        // Updating by zero applies the "dead" bool now, so the state read below reflects it this
        // frame.
        _animator.Update(0f);

        // The destroy waits for the length of the state on layer 0 that "dead" leads to.
        AnimatorStateInfo deadState = _animator.IsInTransition(0)
            ? _animator.GetNextAnimatorStateInfo(0)
            : _animator.GetCurrentAnimatorStateInfo(0);
        DelayAction(deadState.length, () => {
            CampaignScene.Instance.RemoveSoldierFromList(this);
            Destroy(gameObject);
        });
    }

    protected override void Update() {
        SoundManager.Instance.PlaySe(SoundConst.TOWER_TWISTER,true);
        //PathFind move update
        if (Vector2.Distance(transform.position, _targetPos) > 0.004f) {
            transform.position = Vector3.MoveTowards(
                transform.position,
                _targetPos,
                Time.deltaTime * SoldierSpec.moveSpeed);
        }
        else if (IsFollowingPath && GetNextPointId() >= 0) {
            _currentPathIndex = GetNextPointId();
            MoveTo(_movePath[_currentPathIndex]);
        }
    }

    private void OnDestroy()
    {
        SoundManager.Instance.StopSe(SoundConst.TOWER_TWISTER);
    }
}
