/*
 * Draws an instant bolt rather than a travelling one. FireTo stretches the object along x to the
 * target distance and rotates it to face the target. It then disables the bullet after one length
 * of the first child's current animation. Base FireTo is not called.
 */
using DG.Tweening;
using UnityEngine;

public class LightingBolt : BaseBullet
{
    public override void FireTo(float time, Vector3 targetPos, AliveObject targetObj = null)
    {
        Vector3 s = Vector3.one;

        s.x = Vector3.Distance(transform.position, targetPos);

        transform.localScale = s;

        Vector3 delta = targetPos - transform.position;
        transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg, Vector3.forward);

        DOTween.Sequence()
            .AppendInterval(transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length)
            .AppendCallback(() =>
            {
                DisableBullet();
            });;
    }
}
