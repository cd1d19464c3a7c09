/*
 * Wolf soldier that adds an attack sound to the base attack and a summon sound whenever the object
 * is enabled.
 */
using TowerDefense.Unit;

public class IceWolf : BaseSoldier
{
    protected override void Init()
    {

    }

    public override void Attack()
    {
        base.Attack();
        SoundManager.Instance.PlaySe(SoundConst.ENEMY_WOLF_ATTACK, true);
    }

    /// <summary>
    /// Runs each time the object becomes enabled, not only on its first spawn.
    /// </summary>
    private void OnEnable()
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_SUMMON_WOLF);
    }
}
