/*
 * Skill that registers a range bonus under its own name whenever attributes load. On a random
 * chance it fires a tagged shot that deals doubled direct damage.
 */
using tdpvp.entity;
using tdpvp.util;
using Sfs2X.Entities.Data;

namespace tdpvp.skill.archer {
    public class ArcherFalconerSkill : BaseSkill {
        private float _rangePercent;
        private float _percent;
        public ArcherFalconerSkill(BaseEntity container)
            : base(container) {
        }

        public override void onEnable()
        {
        }

        public override void getAttributes(ISFSObject obj)
        {
            _rangePercent = SFSUtils.getFloat( obj, "rangePercent" );
            _percent = SFSUtils.getFloat( obj, "percent" );
            _baseEntity.addBonus( BonusStats.BONUS_RANGE, getName(), new BonusStats( 0, _rangePercent ) );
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
            if (skill.CompareTo( getName() ) == 0 ){
                // Random.Next excludes its upper bound, so with damage 10 to 20 the roll is 10 to
                // 19 and the hit deals 20 to 38.
                target.directDamage( Random.Next( _baseEntity.getAttackDamage(), _baseEntity.getMaxAttackDamage() ) * 2 ) ;
                // Returns false for its own tagged bullets and true for every other bullet.
                return false;
            }
            return true;
        }

        protected override bool canActive() {
            return Random.NextDouble() <= _percent;
        }
    }
}
