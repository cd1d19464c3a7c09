/*
 * A cannon tower that deals splash damage around each bullet impact and leaves flying entities out
 * of its targets.
 */
using System.Collections.Generic;
using tdpvp.manager.tower;
using tdpvp.util;
using tdpvp.skill;
using tdpvp.manager.skill;
using tdpvp.util.events;
using tdpvp.manager.map;

namespace tdpvp.entity.tower
{
    // Cannon Tower cannot attack flying monster
    public class CannonTower : BaseTower
    {
        public static float CANNON_BULLET_RANGE = 0.5f;

        /// <summary>
        /// Every entity within 0.5 of the impact point takes the tower's damage; the original
        /// target is hit only if it is inside that radius.
        /// </summary>
        protected override void bulletOnDamage(BaseEntity target, Vector2 bulletPosition)
        {
            List<BaseEntity> mainTargets = _extension.findOtherEntitiesInRange(CANNON_BULLET_RANGE, bulletPosition, playerId, true);
            foreach (BaseEntity mainTarget in mainTargets)
            {
                mainTarget.beingAttacked(getAttackDamage(), getMaxAttackDamage(), this);
            }
        }

        /// <summary>
        /// Filters the base list in place, then returns it.
        /// </summary>
        protected override List<BaseEntity> findAttackTargets()
        {
            List<BaseEntity> listTarget = base.findAttackTargets();
            exclusiveFlyEntities(listTarget);
            return listTarget;
        }

    }
}
