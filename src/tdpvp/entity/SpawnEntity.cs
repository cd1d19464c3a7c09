/*
 * A timed spawner entity that emits one soldier of a given spec and level at a time for its owner,
 * ordering each along a path group, and then ends its sub-wave. gameLoop runs checkEndSpawn before
 * spawn, so the end event comes on the loop after the last soldier. Combat and stat overrides are
 * empty or return zero, so the spawner takes no part in fights.
 */
using System.Collections.Generic;
using tdpvp.manager.solider;
using tdpvp.util;
using tdpvp.util.events;
using Sfs2X.Entities.Data;

namespace tdpvp.entity {
	public class SpawnEntity : BaseEntity{
		protected int _amount;
        protected int _specId;
        private int _level;
        private float _spawnDelay;
        private float _timer;
        private int _pathGroupId;
        private List<BaseSolider> _spawnEntities;

        /// <summary>
        /// delay is the wait before the first soldier and spawnDelay the gap between later ones.
        /// Example: delay 1, spawnDelay 0.5 and amount 3 spawn at about 1, 1.5 and 2 seconds of
        /// accumulated delta.
        /// </summary>
        public SpawnEntity(int specId, int level, int amount, float delay, float spawnDelay, int pathGroupId)
        {
            _specId = specId;
            _level = level;
            _amount = amount;
            _spawnDelay = spawnDelay;
            _timer = delay;
            _pathGroupId = pathGroupId;
            _spawnEntities = new List<BaseSolider>();
        }

        public override void gameLoop(float delta)
        {
            checkEndSpawn(delta);
            spawn(delta);
        }

		/// <summary>
		/// Once the count is used up, announces SUBWAVE_END and removes itself from the extension.
		/// </summary>
		protected virtual void checkEndSpawn(float delta){
			if (_amount <= 0)
			{
				dispatchEvent(new Event(EventCommand.SUBWAVE_END));
				_extension.removeEntity(this);
			}
		}

		/// <summary>
		/// Spawns at most one soldier per loop; any overshoot past zero is dropped when the timer
		/// resets to _spawnDelay.
		/// </summary>
		protected void spawn(float delta){
			if (_amount <= 0) {
				return;
			}
            _timer -= delta;
			if (_timer <= 0) {
                createSoliders();
                _amount -= 1;
				_timer = _spawnDelay;
			}
		}

        /// <summary>
        /// A missing spec skips the soldier, but spawn still counts it. The reused list holds only
        /// the new minion, placed at the spawner's position, and the owner raises the spawn event
        /// before ordering the attack along _pathGroupId.
        /// </summary>
        private void createSoliders()
        {
            SoliderSpecification spec = SoliderSpecificationManager.instance.getSpec(_specId, _level);
            if (spec == null)
            {
                return;
            }
            _spawnEntities.Clear();
            Player player = _extension.getPlayer(playerId);
            BaseSolider minion = player.createSolider(spec, _level);           
			minion.setPosition(_position);
            _spawnEntities.Add(minion);
            _extension.getPlayer(playerId).raiseEventSpawnSoliders(_spawnEntities);
            _extension.getPlayer(playerId).attack(_spawnEntities, _pathGroupId);
        }

        public override void move(float dt) { }

        public override void attack(float dt) { }

        public override void startSkills(float delta) { }

        public override void endSkills(float delta) { }

        public override void affectUpdate(float delta) { }

        public override void bulletsUpdate(float delta) { }

        public override void setMoveToTarget(BaseEntity target) { }

        public override void setAttackTarget(BaseEntity target) { }

        public override int getMaxHp() { return 0; }

        public override int getLive() { return 0; }

        public override int getCoin() { return 0; }

        public override int getAttackDamage() {return 0;}
       
        public override int getMaxAttackDamage(){return 0;}

        public override int getArmor() {return 0;}

        public override int getResistance() {return 0;}        

        public override float getBulletSpeed(){return 0;}

        public override float getRange() {return 0;}

        public override float getBoundingRange() { return 0; }

        public override bool isIdle() {return false;}       

        public override ISFSObject toSFSObject() {return null;}

        /// <summary>
        /// Reports itself dead and returns no data or stats.
        /// </summary>
        public override bool isDied(){return true;}
    }
}
