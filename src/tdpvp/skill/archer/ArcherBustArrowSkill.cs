/*
 * Always-active skill that deals direct damage from each bullet's impact point to the entities the
 * battle finds within _range for the owner's player id.
 */
using System.Collections.Generic;
using tdpvp.entity;
using tdpvp.util;
using Sfs2X.Entities.Data;

namespace tdpvp.skill.archer {
    public class ArcherBustArrowSkill : BaseSkill {
        private int _damage;
        private float _range;


        public ArcherBustArrowSkill( BaseEntity container )
            : base(container) {
                _isActived = true;
        }
        
        public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill) {
            // The skill tag is not checked, so every bullet that carries a position splashes, and
            // returning true replaces the default hit.
            if (bulletPosition != null)
            {
                List<BaseEntity> entities = _extension.findOtherEntitiesInRange(_range, bulletPosition, _baseEntity.playerId, true);
                foreach (BaseEntity soliderEntity in entities)
                {
                    soliderEntity.directDamage( _damage );
                }
                return true;
            }
            return false;
        }

        public override void getAttributes(ISFSObject obj) {
            _damage = SFSUtils.getInt( obj, "damage" );
            _range = SFSUtils.getFloat( obj, "range" );
        }
        public override void onEndExecute() {
            //must be always be actived
        }
    }
}
