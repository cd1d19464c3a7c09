/*
 * An enemy soldier that announces MONSTER_DIE when it dies. Outside PvP battles it targets only
 * idle opposing soldiers.
 */
using System.Collections.Generic;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.entity.solider
{
    public class BaseEnemySolider : BaseSolider
    {
        public BaseEnemySolider() { }

        /// <summary>
        /// Base death handling runs first, then the event is dispatched.
        /// </summary>
        protected override void onDie()
        {
            base.onDie();
			enemyMoveEnd ();
		}
		
		public void enemyMoveEnd(){
			this.dispatchEvent(new Event(EventCommand.MONSTER_DIE));
		}


		/// <summary>
		/// Invisible or melee enemies return null here. The backward loop removes non-idle soldiers
		/// without skipping entries, and it casts every found target to BaseSolider.
		/// </summary>
		protected override List<BaseEntity> findListTargets() {
			if (_extension is BattlePvPExtension) {
				return base.findListTargets ();
			}

			if (isInvisible () || isMeleeAttack()) {
				return null;
			}

			List<BaseEntity> targets = _extension.findOtherSoliderInRange (
				                            getRange (),
				                            _position,
				                            playerId,
				                            false
			                            );
			for (int i = targets.Count - 1; i >= 0; i--) {
				BaseSolider target = (BaseSolider)targets [i];
				if (!target.isIdle ()) {
					targets.Remove (targets [i]);
				}
			}

			return targets;
        }
    }
}
