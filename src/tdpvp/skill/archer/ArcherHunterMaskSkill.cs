/*
 * Always-active skill that marks targets. Any bullet with a skill tag gives the target an
 * AFFECT_CAUSE_MULTIPLY_DAME affect of value 2 for the configured duration.
 */
using tdpvp.entity;
using tdpvp.util;
using Sfs2X.Entities.Data;

namespace tdpvp.skill.archer {
    public class ArcherHunterMaskSkill : BaseSkill {
        private float _affectDuration;
        public ArcherHunterMaskSkill(BaseEntity container) : base(container) {
            // Set active here and kept active by the empty onEndExecute, so serialization never
            // clears it.
            _isActived = true;
        }

        public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill) {
            if (skill != null){
                target.addAffect(Affecting.AFFECT_CAUSE_MULTIPLY_DAME, _affectDuration, 2);
            }
            // Returns true whether or not the affect was applied.
            return true;
        }

        public override ISFSObject toSFSObject() {
            ISFSObject result = base.toSFSObject();
            result.PutFloat( "affectDuration", _affectDuration );
            return result;
        }

        public override void getAttributes(ISFSObject obj) {
            _affectDuration = SFSUtils.getFloat( obj, "affectDuration" );
        }

        public override void onEndExecute() {
            //nothing to do here
            //because it must be always actived to apply bonus stats
        }
    }
}
