/*
 * An enemy ship that anchors for good once it enters the circle of any map obstacle. It then stops
 * moving, dispatches SHIP_ANCHORED once, and ignores later moves, stun ends, teleports and
 * tornadoes. It never chases a target; it only stops to attack once the target is in range.
 */
using System.Collections.Generic;
using tdpvp.manager.map;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.entity.solider
{
	public class ShipSolider : BaseEnemySolider
	{
		private List<MapInfo.MapObstacle> _obstacles;
		private bool _shipAnchored;

		public ShipSolider() { }

        /// <summary>
        /// Caches the map's obstacle list; a null list turns off anchoring checks.
        /// </summary>
        public override void init() {
            base.init();
            _obstacles = _extension.getMapInfo().obstacles;
        }

        public override void gameLoop(float delta) {
            base.gameLoop(delta);
            if (_obstacles == null || _shipAnchored) {
                return;
            }
            float dis;
            foreach (MapInfo.MapObstacle obstacle in _obstacles) {
                // Compares squared distances: a radius of 2 anchors within a squared distance of
                // 4, which is 2 units.
                dis = obstacle.radius * obstacle.radius;
                if (obstacle.position.sqrDistance(_position) <= dis) {
                    _shipAnchored = true;
                    _isMoving = false;
                    dispatchEvent(new Event(EventCommand.SHIP_ANCHORED));
                    break;
                }
            }
        }

        /// <summary>
        /// The range test subtracts the target's bounding range, and the start-attack event fires
        /// only when the ship goes from moving to stopped.
        /// </summary>
        protected override void moveToTarget()
        {
            if (!checkTargetAlive())
                return;

            if (_attackTarget.getPosition().distance(_position) - _attackTarget.getBoundingRange() <= getRange())
            {
                if (_isMoving)
                    dispatchEvent(_eventStartAttack);
                _isMoving = false;
            }
        }

        public override void move(float dt) {
            if (_shipAnchored) {
                return;
            }
            base.move(dt);
        }

        /// <summary>
        /// Skipped while anchored, so the base end-of-stun handling does not run.
        /// </summary>
        public override void endStun() {
            if (_shipAnchored) {
                return;
            }
            base.endStun();
        }

		public override void teleport (Vector2 position, float duration) {
            if (_shipAnchored) {
                return;
            }
            base.teleport(position, duration);
        }

		public override void inTornado () {
            if (_shipAnchored) {
                return;
            }
            base.inTornado();
        }
	}
}
