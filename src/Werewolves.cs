/*
 * Wolf soldier that adds sounds to attacks and enabling. Its Werewolves skill swaps in a different
 * animator controller and Spine skeleton, changing the unit's visuals in place.
 */
using TowerDefense.Data;
using UnityEngine;
using Spine.Unity;

public class Werewolves : BaseSoldier
{
    /// <summary>
    /// The controller and skeleton data installed by Transform.
    /// </summary>
    public RuntimeAnimatorController TransformAnimator;
    public SkeletonDataAsset TransformDataAsset;

    protected override void Init()
    {

    }

    /// <summary>
    /// Runs the base attack first, then adds the wolf attack sound.
    /// </summary>
    public override void Attack()
    {
        base.Attack();
        SoundManager.Instance.PlaySe(SoundConst.ENEMY_WOLF_ATTACK, true);
    }

    /// <summary>
    /// Plays the summon sound every time the object is enabled.
    /// </summary>
    private void OnEnable()
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_SUMMON_WOLF);
    }

    public override void PlaySkill(BulletData bulletData)
    {
        base.PlaySkill(bulletData);

        StopMove();
        _animator.SetBool("walk", false);

        if (null != bulletData.Skills && bulletData.Skills.Length > 0)
        {
            for (int i = 0; i < bulletData.Skills.Length; i++)
            {
                switch (bulletData.Skills[i].Name)
                {
                    case "Werewolves":
                        SoundManager.Instance.PlayOneShotSe(SoundConst.ENEMY_WEREWOLF_TRANSFORM);
                        Transform();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Both assets are swapped before Initialize(true), which rebuilds the Spine skeleton from the
    /// new data even when one is already loaded.
    /// </summary>
    private void Transform()
    {
        GetComponent<Animator>().runtimeAnimatorController = TransformAnimator;
        GetComponent<SkeletonAnimator>().skeletonDataAsset = TransformDataAsset;
        GetComponent<SkeletonAnimator>().Initialize(true);
    }
}
