/*
 * Boss enemy class that behaves the same as BaseEnemySolider.
 */
namespace tdpvp.entity.solider
{
    public class BaseBossEnemy : BaseEnemySolider
    {
        public BaseBossEnemy() { }
    }
}
