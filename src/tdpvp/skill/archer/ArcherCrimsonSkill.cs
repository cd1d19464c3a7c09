/*
 * Chance-based skill with no cooldown. When canActive succeeds on an attack, the shot is tagged
 * with the skill name, and the target dies instantly when it arrives.
 */
using tdpvp.entity;
using tdpvp.util;
using Sfs2X.Entities.Data;

namespace tdpvp.skill.archer {
    public class ArcherCrimsonSkill : BaseSkill {
        private float _activePercent;
        public ArcherCrimsonSkill(BaseEntity container) : base(container) {
        }
        public override bool onAttack(BaseEntity target) {
            if (canActive()) {
                _isActived = true;
                _baseEntity.attackTarget(target, target.getPosition(), getName());
                return true;
            }
            return false;
        }

        public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill) {
            if (skill.CompareTo( getName()) == 0){
                target.dieInstant();
                return true;
            }
            return false;
        }

        protected override bool canActive() {
            // NextDouble returns a value in [0, 1), so a percent of 0.1 triggers on about one
            // attack in ten, and a percent of 1 or more always triggers.
            return Random.NextDouble() <= _activePercent;
        }

        public override void getAttributes(ISFSObject obj) {
            _activePercent = SFSUtils.getFloat( obj, "percent" );
        }
    }
}
