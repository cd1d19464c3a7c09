/*
 * A player's hero soldier. It revives itself after a spec-defined delay, looks for targets only
 * while standing still, and obeys move commands. A move command drops the current target and then
 * flies, teleports or walks along the nearest map path. A kill by one of its bullets raises
 * HERO_ADD_EXP.
 */
using tdpvp.util;
using TowerDefense.Data;
using tdpvp.manager.map;
using tdpvp.util.events;
using System.Collections.Generic;

namespace tdpvp.entity.solider {
    public class BaseHeroSolider : BaseSolider {

        private float _respawnTimer;
        private HeroInfoData _heroInfo;
        private Event _eventAddExp = new Event(EventCommand.HERO_ADD_EXP);

        public BaseHeroSolider() { }

        private static float TELEPORT_TIME = 0.25f;
        private static float MIN_TELEPORT_DISTANCE = 1f;

        public void setHeroInfo(HeroInfoData info)
        {
            _heroInfo = info;
        }

        public HeroInfoData getHeroInfo()
        {
            return _heroInfo;
        }

        /// <summary>
        /// The timer grows only while the hero is dead; once it reaches _soliderSpec.spawn the hero
        /// revives and revive resets the timer to 0.
        /// </summary>
        public override void gameLoop(float delta) {
            base.gameLoop(delta);
            if (isDied()) {
                _respawnTimer += delta;
                if (_respawnTimer >= _soliderSpec.spawn) {
                    revive();
                }
            }
        }

		protected override List<BaseEntity> findListTargets() {
			if (_isMoving) {
				return null;
			}
			// Melee heroes search a little beyond their attack range.
			float range = isMeleeAttack () ? getRange () + FIND_TARGET_ADD_RANGE : getRange ();
			return _extension.findOtherSoliderInRange (
				range,
				_position,
				playerId,
				true
			);
		}

        public override void revive() {
            base.revive();
            _respawnTimer = 0;
			_extension.getPlayer(playerId).raiseEventSpawnSoliders(this);
        }

        /// <summary>
        /// Replaces the base death handling entirely and only clears the target.
        /// </summary>
        protected override void onDie()
        {
            _attackTarget = null;
        }

        public void commandMoveTo(Vector2 destination)
        {
            if (isDied())
            {
                return;
            }

            // Releases a soldier target so it can move on, then resumes this hero's own movement.
            if (_attackTarget != null)
            {
                if (_attackTarget is BaseSolider)
                {
                    ((BaseSolider)_attackTarget).stopAttackAndMove();
                }
                _attackTarget = null;
                dispatchEvent(_eventContinueMove);
            }

            if (isFlyUnit())
            {
                this.move(destination);
            }
            else if (isMoveByTeleport() && _position.sqrDistance(destination) >= MIN_TELEPORT_DISTANCE)
            {
                teleport(destination, TELEPORT_TIME);
            }
            else
            {
                commandMoveToByPath(destination);
            }
            // The destination becomes the stored start position when one exists.
            if (_startPosition != null)
            {
                _startPosition.set(destination);
            }
        }

        /// <summary>
        /// Takes the path points between those nearest the hero and nearest the destination,
        /// reverses them when heading back, and appends the exact destination. Example: current
        /// index 5 and destination index 2 take 4 points starting at 2 (2..5), reversed to 5, 4, 3,
        /// 2.
        /// </summary>
        private void commandMoveToByPath(Vector2 destination)
		{
            int groupIndex = _extension.getMapInfo().findGroupIndex(_position);
			Vector2[] paths = _extension.getMapInfo().paths [groupIndex * MapInfo.GROUP_MULTIPLY + 1];
            List<Vector2> listPaths = new List<Vector2>(paths);

            int indexCurrent = listPaths.IndexOf(Vector2.nearestPoint(paths, _position));
            int indexDestination = listPaths.IndexOf(Vector2.nearestPoint(paths, destination));

            List<Vector2> path = new List<Vector2>(listPaths.GetRange(UnityEngine.Mathf.Min(indexCurrent, indexDestination), 
                UnityEngine.Mathf.Abs(indexCurrent - indexDestination) + 1));

            if (indexCurrent > indexDestination)
            {
                path.Reverse();
            }
            path.Add(destination);
			move (path.ToArray (), false);
		}

        private bool isMoveByTeleport()
        {
            return _soliderSpec.moveType.Equals("2") || _soliderSpec.moveType.Equals("teleport");
        }

        /// <summary>
        /// Records whether the target was alive before the hit, so experience is raised only by the
        /// killing blow.
        /// </summary>
        protected override void bulletOnDamage(BaseEntity target, Vector2 bulletPosition)
        {
            bool isEnemyDied = !target.isDied();
            base.bulletOnDamage(target, bulletPosition);
            if (isEnemyDied && target.isDied())
            {
                dispatchEvent(_eventAddExp);
            }
        }
    }
}
