/*
 * A spawner for minions summoned by a player that stays active after its last spawn until a
 * cooldown runs out. It then passes the summoned spec id to an optional callback and removes
 * itself.
 */
using tdpvp.manager.solider;
using tdpvp.util;
using tdpvp.util.events;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace tdpvp.entity
{
    public class SpawnMinions : SpawnEntity
    {
        private float _cooldown;
        private BaseInternalEventHandler _callback;

        public SpawnMinions(int specId, int level, int amount, float delay, float spawnDelay, int pathGroupId) :
            base(specId, level, amount, delay, spawnDelay, pathGroupId)
        {
            
        }

        public void setCooldown(float time, BaseInternalEventHandler callback)
        {
            _cooldown = time;
            _callback = callback;
        }

        public float getCooldown()
        {
            return _cooldown;
        }

        public override void gameLoop(float delta)
        {
            base.gameLoop(delta);
            coolDown(delta);
        }

		/// <summary>
		/// Unlike the base, this does not remove the entity, so coolDown keeps running; SUBWAVE_END
		/// is dispatched on each loop in the meantime.
		/// </summary>
		protected override void checkEndSpawn(float delta){
			if (_amount <= 0)
			{
				dispatchEvent(new Event(EventCommand.SUBWAVE_END));
			}
		}

        /// <summary>
        /// The cooldown counts down from creation, but removal waits until both the cooldown is
        /// over and every spawn is done.
        /// </summary>
        private void coolDown(float delta)
        {
            _cooldown -= delta;
            if (_cooldown <= 0 && _amount <= 0)
            {
                if (_callback != null)
                {
                    Event summonCooldownEvt = new Event(EventCommand.SUMMON_COOLDOWN);
                    summonCooldownEvt.putParam(EventCommandKey.SUMMON_ID, _specId);
                    _callback.execute(summonCooldownEvt);
                }
                _extension.removeEntity(this);
            }
        }
    }
}
