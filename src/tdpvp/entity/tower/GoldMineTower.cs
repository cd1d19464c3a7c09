/*
 * A gold mine tower that never attacks, does nothing per loop, can always act and always reports
 * itself dead.
 */
using UnityEngine;
using tdpvp.manager.tower;
using tdpvp.util;
using tdpvp.skill;
using tdpvp.manager.skill;
using tdpvp.util.events;
using tdpvp.manager.map;

namespace tdpvp.entity.tower
{
    public class GoldMineTower : BaseTower
    {
        public static int GOLDMINE_TYPE_ID = 9;

        public override void attack(float delta)
        {
        }

        public override void gameLoop(float delta)
        {
            // no need to care hp or power, infinity live
        }

        public override bool canAction()
        {
            return true;
        }

        /// <summary>
        /// Because Player.getTower(Vector2) skips died towers, that position lookup never returns a
        /// gold mine.
        /// </summary>
        public override bool isDied()
        {
            return true;
        }

        /// <summary>
        /// Only stores the spec and sets up its skills.
        /// </summary>
        public override void setTowerSpec(TowerSpecification spec)
        {
            _towerSpec = spec;
            setupSkills(_towerSpec.skills);
        }
    }
}
