/*
 * Draws a beam by stretching the object along x to the target distance and rotating it toward the
 * target, then disables it once the first child's current animation has played.
 */
using DG.Tweening;
using UnityEngine;

public class DeadRay : BaseBullet {
    public override void FireTo(float time, Vector3 targetPos, AliveObject targetObj) {        
        var currentScale = Vector3.one;
        currentScale.x = Vector3.Distance(transform.position, targetPos);
        transform.localScale = currentScale;
        var dir = targetPos - transform.position;
        transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg, Vector3.forward);

        //Effect Ray
        DOTween.Sequence().AppendInterval(transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(() => {
            DisableBullet();
        });
    }
}
