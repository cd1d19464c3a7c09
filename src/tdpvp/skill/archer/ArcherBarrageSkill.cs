/*
 * Skill that, once its cooldown is ready, replaces a normal shot with a faster tagged volley. On
 * arrival the volley hits the target several times using the min and max damage range, and the
 * entity's basic damage is skipped.
 */
using tdpvp.entity;
using tdpvp.util;
using Sfs2X.Entities.Data;

namespace tdpvp.skill.archer {
    public class ArcherBarrageSkill : BaseSkill {
        private int _minDamage;
        private int _maxDamage;
        private int _numOfBullets;
        public ArcherBarrageSkill(BaseEntity container)
            : base(container) {
                
        }

        public override void getAttributes( ISFSObject obj ) {
            _minDamage = SFSUtils.getInt( obj, "minDamage" );
            _maxDamage = SFSUtils.getInt( obj, "maxDamage" );
            _numOfBullets = SFSUtils.getInt( obj, "bullets" );
            _cooldownTime = SFSUtils.getFloat( obj, "cooldown" );
            // Setting the counter to the cooldown makes the skill ready as soon as a level is
            // loaded.
            _currentCoolDown = _cooldownTime;
        }

        public override bool isIgnoreBasicDamage() {
            return true;
        }

        public override bool onAttack( BaseEntity target ) {
            if( canActive() ) {
                _isActived = true;
                _currentCoolDown = 0;
                // Flight time uses double the bullet speed: 200 units at speed 50 gives 2 seconds.
                float time = _baseEntity.getPosition().distance( target.getPosition() ) / ( _baseEntity.getBulletSpeed() * 2 );
                _baseEntity.attackTarget( target, target.getPosition(), time, getName() );
                return true;
            }
            return false;
        }

        public override bool onBulletArrived( BaseEntity target, Vector2 bulletPosition, string skill ) {
            // Only bullets tagged with this skill's name trigger the volley, and returning true
            // replaces the default hit.
            if (skill.CompareTo( getName() ) == 0 ){
                for (int i = 0; i < _numOfBullets; i++) {
                    target.beingAttacked(_minDamage, _maxDamage, _baseEntity);
                }
                return true;
            }
            return false;
        }

        public override ISFSObject toSFSObject() {
            ISFSObject obj = base.toSFSObject();
            obj.PutInt( "numOfBullets", _numOfBullets );
            return obj;
        }
    }
}
