/*
 * Drives a soldier unit that either marches along a saved path toward the enemy or, when it has no
 * saved path, defends near its tower. Each tick, attack() searches for a target while idle, or
 * else walks toward the current target and strikes it on a timer. checkTargetAlive drops targets
 * that are no longer valid and sends the soldier back to its start position or its path. Listeners
 * follow these changes through reused Event objects. fetchMoveData reports position changes that
 * setPosition has flagged, and stat getters combine the specification with bonuses.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.skill;
using tdpvp.skill.mutator;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.entity {
	public abstract class BaseSolider : BaseEntity {

		/**
		 * Add search target range.
		 */
		protected static float FIND_TARGET_ADD_RANGE = 1f;

		/// <summary>
		/// Source of every base stat; setSoliderSpecification must assign it before the getters
		/// that read it directly are used.
		/// </summary>
		protected tdpvp.manager.solider.SoliderSpecification _soliderSpec;

		/** Current move path Id. */
		protected int _pathId;

		/// <summary>
		/// Owning tower of a defender: it bounds where the defender may search and fight, and it is
		/// told when this soldier dies.
		/// </summary>
		protected BaseTower _tower;

		/** Current attacking time. */
		protected float _attackTime;

		/** Current attacking target. */
		protected BaseEntity _attackTarget;
		/// <summary>
		/// True when findAttackTarget fell back to the nearest enemy instead of an idle or
		/// tower-attacking one; moveToTarget then keeps re-searching while it chases.
		/// </summary>
		protected bool _isTargetNearestEnemy;

		/** Current move path to the target. */
		protected Vector2[] _saveMovePath;

		/** Start moving position, when attacking a target. */
		protected Vector2 _startPosition;

		/// <summary>
		/// Dirty flag set by setPosition and cleared by fetchMoveData, so each position change is
		/// reported once.
		/// </summary>
		protected bool _updatePosition;

		/** Check died time. */
		protected long _diedTime;

		// Events

		protected Event _eventContinueMove;
		/// <summary>
		/// These events are created once and reused; their params are overwritten each time before
		/// dispatch.
		/// </summary>
		protected Event _eventMoveToAttack;
		protected Event _eventActiveSkills;
		protected Event _eventTeleported;
		protected Event _eventStartAttack;
		/// <summary>
		/// Created once and attached to each new teleport affect, so it runs when the teleport
		/// ends.
		/// </summary>
		protected BaseInternalEventHandler _eventEndOfTeleport;

		/**
		 * Constructor.
		 */
		public BaseSolider() {
			_attackTime = 0f;
			_attackTarget = null;
			_isTargetNearestEnemy = false;
			_saveMovePath = null;
			_startPosition = null;
			_tower = null;
			// -1 means no path has been assigned yet; startMoving or endTornado sets a real id.
			_pathId = -1;

			_eventContinueMove = new Event(EventCommand.SOLIDER_CONTINUE_MOVE);
			_eventMoveToAttack = new Event(EventCommand.MOVETO_ATTACK_TARGET);
			_eventActiveSkills = new Event(EventCommand.SOLDIER_SKILLS);
			_eventTeleported = new Event(EventCommand.TELEPORTED);
			_eventStartAttack = new Event(EventCommand.SOLDIER_ATK);

			// The soldier listens to its own MOVE_COMPLETE to find out when the last path point is
			// reached.
			addEventHandler(EventCommand.MOVE_COMPLETE, new EventMoveEndOfPath(this));
			_eventEndOfTeleport = new EventEndOfTeleport(this);
		}

		/**
		 * Gets value hp.
		 */
		public override int getLive() {
			return _soliderSpec.live;
		}

		/**
		 * Gets value coin.
		 */
		public override int getCoin() {
			return _soliderSpec.coin;
		}

		/**
		 * Gets the some seconds when this solider died.
		 * @return Unit in `ticks`.
		 */
		public long getDiedTime() {
			return _diedTime;
		}

		public virtual bool isDefending() {
			// Defending is defined only by the lack of a saved path; startMoving and endTornado
			// assign one and turn the soldier into a marcher.
			return (_saveMovePath == null);
		}

		protected virtual void onMoveEndOfPath() {
			// Announces that the soldier reached the end of its path; EventMoveEndOfPath triggers
			// it.
			Event eve = new Event(EventCommand.SOLIDER_MOVE_END);
			eve.putParam(EventCommandKey.SOLIDERS, this);
			dispatchEvent(eve);
		}

		// Setup AI

		/**
		 * Check the attack target, alive or remove.<br/>
		 * After that find a new target.
		 * @return `true`: alive, `false`: not alive!
		 */
		protected bool checkTargetAlive() {
			// remove target
			if (isDefending() && _tower != null && _attackTarget != null && !_attackTarget.isDied() && _attackTarget.isMoving()
				&& _position.distance(_tower.getPosition()) > _tower.getRange()) {
				// A defender drops a living, moving target once the defender itself has strayed
				// outside its tower's range.
				_attackTarget = null;
			}
			// A moving hero that is not attacking this soldier back is not chased.
			if (_attackTarget != null && _attackTarget is entity.solider.BaseHeroSolider && _attackTarget.isMoving()
				&& (_attackTarget as entity.solider.BaseHeroSolider).getAttackTarget() != this) {
				_attackTarget = null;
			}

			// Returns false even when a new target is found, so callers skip acting on this tick
			// and work with it on the next one.
			if (_attackTarget == null || !_attackTarget.isEnable() || _attackTarget.isDied()) {
				_attackTarget = null;
				findAttackTarget();
				if (_attackTarget == null) {
					// Nothing left to fight: a defender walks back to its saved start point,
					// cleared so it returns only once, and a marcher resumes its saved path.
					if (isDefending() && _startPosition != null) {
						move(_startPosition);
						_startPosition = null;
					}
					else if (_saveMovePath != null) {
						move(_saveMovePath, true);
						dispatchEvent(_eventContinueMove);
					}
				}
				return false;
			}
			return true;
		}

		protected virtual void moveToTarget() {
			if (!checkTargetAlive()) {
				return;
			}

			// An idle soldier that is being approached is pulled into the fight through
			// beingTarget.
			if (_attackTarget.isIdle() && _attackTarget is BaseSolider) {
				(_attackTarget as BaseSolider).beingTarget(this);
			}
				
			// Reach is the centre distance minus the target's bounding range, which soldiers
			// report as 0. For example, range 0.5 at distance 0.4 is in reach.
			if (_attackTarget.getPosition().distance(_position) - _attackTarget.getBoundingRange()
				<= getRange()) {
				// The start-attack event fires only on the change from moving to stopped.
				if (_isMoving) {
					dispatchEvent(_eventStartAttack);
				}
				_isMoving = false;
			}
			else {
				// A defender that is chasing a nearest-enemy fallback looks again for a better
				// target and keeps the old one if it finds none.
				if (isDefending() && _isTargetNearestEnemy) {
					BaseEntity currentTarget = _attackTarget;
					_attackTarget = null;
					findAttackTarget();
					if (_attackTarget == null) {
						_attackTarget = currentTarget;
					}
				}
				// Heads for the midpoint: self at (0,0) and target at (4,0) give a move to (2,0),
				// so repeated ticks halve the gap.
				Vector2 moveTo = _attackTarget.getPosition().getSub(_position);
				moveTo.multiply(0.5f);
				moveTo.add(_position);
				move(moveTo);
			}
		}

		public override void attack(float delta) {
			if (!canAction()) {
				return;
			}

			if (isIdle()) {
				// An idle soldier only searches on this tick; moving and striking start on later
				// ticks.
				findAttackTarget();
			}
			else {
				moveToTarget();
				attackingState(delta);
			}
		}

		public bool isMeleeAttack() {
			// Any spec range of 0.5 or less counts as melee.
			return (_soliderSpec.range <= 0.5f);
		}

		protected virtual List<BaseEntity> findListTargets() {
			// Melee soldiers search a wider radius than they can hit, so range 0.5 searches 1.5.
			float range = (isMeleeAttack() ? getRange() + FIND_TARGET_ADD_RANGE : getRange());
			List<BaseEntity> targets = null;
			// Defenders look only for soldiers, and only while inside their tower's range or when
			// they have no tower. Marchers look for any entity unless they are invisible.
			// Otherwise the result is null.
			if (isDefending()) {
				if (_tower == null || _tower.getPosition().distance(_position) <= _tower.getRange()) {
					targets = _extension.findOtherSoliderInRange(range, _position, playerId, true);
				}
			}
			else if (!isDefending() && !isInvisible()) {
				targets = _extension.findOtherEntitiesInRange(range, _position, playerId);
			}
			return targets;
		}

		/**
		 * Loop all entity with playerId, then find an nearest. If this solider is defending that can move.
		 */
		protected void findAttackTarget() {
			List<BaseEntity> targets = findListTargets();
			if (targets == null || targets.Count == 0) {
				return;
			}

			if (isMeleeAttack()) {
				// Melee soldiers cannot hit flying units, so those are removed before the choice
				// is made.
				exclusiveFlyEntities(targets);
			}

			BaseEntity attackTarget = null;
			BaseEntity secondTarget = null;
			float lastDistance = float.MaxValue;
			foreach (BaseEntity entity in targets) {
				// Moving heroes are skipped entirely.
				if (entity is solider.BaseHeroSolider && entity.isMoving()) {
				}
				else if (entity.isIdle() || (entity is BaseSolider && ((BaseSolider)entity).getAttackTarget() is BaseTower)) {
					// The first idle entity, or soldier attacking a tower, in list order wins at
					// once, ahead of any nearer one.
					secondTarget = entity;
					_isTargetNearestEnemy = false;
					break;
				}
				else if (entity.getPosition().sqrDistance(_position) < lastDistance ) {
					attackTarget = entity;
					lastDistance = entity.getPosition().sqrDistance(_position);
				}
			}

			// The nearest-enemy fallback is used only by defenders; a marcher with no idle or
			// tower-attacking candidate gets no target.
			if (secondTarget == null && isDefending()) {
				secondTarget = attackTarget;
				_isTargetNearestEnemy = true;
			}

	 		if (secondTarget != null) {
				setMoveToTarget(secondTarget);
			}
		}

		public void beingTarget(BaseEntity entity) {
			// A defender ignores attackers that stand outside its tower's range.
			if (isDefending() && _tower != null
				&& entity.getPosition().distance(_tower.getPosition()) > _tower.getRange()) {
				return;
			}

			// solider only target with other units, not tower
			// if solider attack is melee skip the fly unit
			if (isIdle() && entity is BaseSolider && (!isMeleeAttack() || !entity.isFlyUnit())) {
				// Reacts only while idle and only to soldiers; a melee soldier does not react to
				// flying ones.
				setMoveToTarget(entity);
			}
		}

		public override void setMoveToTarget(BaseEntity target) {
			// Replaces only a missing target or a tower, so a fight with another unit is never
			// taken over here.
			if (_attackTarget == null || _attackTarget is BaseTower) {
				// save defend position to revert later
				if (isDefending() && _startPosition == null) {
					_startPosition = new Vector2(_position);
					if (_isMoving && _movePath != null) {
						_startPosition.set(_movePath[0]);
					}
				}

				// Taking a target ends invisibility.
				removeInvisible();

				_attackTarget = target;
				dispatchEvent(_eventMoveToAttack);
			}
		}

		/**
		 * Periodically attack target.
		 */
		protected void attackingState(float delta) {
			// Strikes only while stopped. For example, with atkSpeed 1.2 and delta 0.5 the strike
			// lands on the third tick, and the timer then resets to 0, discarding the 0.3
			// overshoot.
			if (_attackTarget != null && !_isMoving) {
				_attackTime += delta;

				if (_attackTime >= _soliderSpec.atkSpeed) {
					_attackTime = 0f;
					onAttack(_attackTarget);
				}
			}
		}

		public override void beingAttacked(int minDamage, int maxDamage, BaseEntity attacker) {
			base.beingAttacked(minDamage, maxDamage, attacker);

			// A melee soldier cannot fight back against a flying attacker.
			if (attacker.isFlyUnit() && isMeleeAttack()) {
				// a melee solider can't fight back a fly unit
				return;
			}

			// A marcher hitting a tower switches to a soldier attacker that is within its range.
			if (!isDefending() && !isIdle() && _attackTarget is BaseTower &&
				attacker is BaseSolider && _position.distance(attacker.getPosition()) <= getRange()) {
				// reselect target and not to return tower;
				setMoveToTarget(attacker);
			}
		}

		protected override void onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skillName) {
			base.onBulletArrived(target, bulletPosition, skillName);

			// pickpocket: gain coin from the killed target
			if (target != null && target.isDied() && haveAffect(Affecting.AFFECT_PICKPOCKET)) {
				// Coin gained is the target's coin times the affect value, truncated; for example
				// 20 × 0.3 gives 6.
				int coin = (int) (target.getCoin() * getAffect(Affecting.AFFECT_PICKPOCKET).getAffectValue());
				Player player = _extension.getPlayer(playerId);
				player.setCoin(player.getCoin() + coin);
			}
		}

		protected override void raiseAttackEvent(BaseEntity target, Vector2 position, float duration) {
			ISFSArray skillData = new SFSArray();
			// Only skills that are both enabled and active are sent, and no event is dispatched
			// when there are none.
			foreach (BaseSkill skill in _skills.Values) {
				if (skill.isEnabled() && skill.isActived()) {
					skillData.AddSFSObject(skill.toSFSObject());
				}
			}

			if (skillData.Count > 0) {
				// -1 stands for no target and Vector2.ZERO for no position.
				_eventActiveSkills.putParam(EventCommandKey.TARGET, target != null ? target.id : -1);
				_eventActiveSkills.putParam(EventCommandKey.DURATION, duration);
				_eventActiveSkills.putParam(EventCommandKey.SKILLS, skillData);
				_eventActiveSkills.putParam(EventCommandKey.POSITION, (position != null ? position : Vector2.ZERO));
				dispatchEvent(_eventActiveSkills);
			}
		}

		protected override void onDie() {
			// Stored in DateTime ticks of 100 nanoseconds, in local time.
			_diedTime = DateTime.Now.Ticks;

			if (_tower != null) {
				_tower.soliderDied(this);
			}

			base.onDie();
		}

		// end setup AI

		// Setup/Get Data

		public void setSoliderSpecification(manager.solider.SoliderSpecification spec) {
			_soliderSpec = spec;

			// HP is set after the spec because getMaxHp reads it.
			setHp(getMaxHp());
			setMoveSpeed(_soliderSpec.moveSpeed);
			setupSkills(_soliderSpec.specialSkill);
		}

		public manager.solider.SoliderSpecification getSoliderSpecification() {
			return _soliderSpec;
		}

		public void startMoving(int pathId, bool revert, Vector2[] path) {
			_pathId = pathId;
			if (revert) {
				// A reversed path lets the same route be walked from the other end.
				path = Vector2.reverse(path);
			}
			// Saving the path makes isDefending false from now on.
			_saveMovePath = path;
			move(path, true);
		}

		public void stopMoving() {
			_isMoving = false;
		}

		public int getPathId() {
			return _pathId;
		}
			
		public override int getMovePathIndex() {
			// Defenders report 0, idle marchers their current waypoint, and fighting marchers the
			// saved-path point nearest to where they stand.
			if (isDefending()) {
				return 0;
			}
			if (isIdle()) {
				return _movePathIndex;
			}
			return findNearestPathIndex(_saveMovePath, _position);
		}

		public void setTower(BaseTower owner) {
			_tower = owner;
		}

		public BaseTower getTower() {
			return _tower;
		}

		public BaseEntity getAttackTarget() {
			return _attackTarget;
		}

		public override void setAttackTarget(BaseEntity target) {
			// Sets the target directly, without the guard and start-position logic of
			// setMoveToTarget.
			_attackTarget = target;
			if (target != null) {
				removeInvisible();
			}
		}
			
		public void stopAttackAndMove() {
			_attackTarget = null;
			if (isDefending() && _startPosition != null) {
				move(_startPosition);
				_startPosition = null;
			}
			else if (_saveMovePath != null) {
				move(_saveMovePath, true);
			}
			// Unlike the fallback in checkTargetAlive, continue-move is dispatched here even when
			// no move was started.
			dispatchEvent(_eventContinueMove);
		}

		public override int getMaxHp() {
			// Bonuses are applied by getRealStats and the result is truncated to int.
			return (int)(getRealStats(BonusStats.BONUS_HP, _soliderSpec.hp));
		}

		public override bool isIdle() {
			return _attackTarget == null;
		}

		public Vector2[] getMovePath() {
			if (isDefending()) {
				return null;
			}
			return _saveMovePath;
		}

		public override int getAttackDamage() {
			return (int)(getRealStats(BonusStats.BONUS_ATK, _soliderSpec.dame));
		}

		public override int getMaxAttackDamage() {
			return (int)(getRealStats(BonusStats.BONUS_MAX_ATK, _soliderSpec.maxDame));
		}

		public override float getRange() {
			if (isMeleeAttack()) {
				// Melee range is left unchanged by range bonuses.
				return _soliderSpec.range;
			}
			return (float)(getRealStats(BonusStats.BONUS_RANGE, _soliderSpec.range));
		}

		public override float getBulletSpeed() {
			return _soliderSpec.bulletSpeed;
		}

		public override int getDamageType() {
			// A damage type of "0" or "Physic" is physical; any other value is magic.
			return (_soliderSpec.dameType.CompareTo("0") == 0 || _soliderSpec.dameType.CompareTo("Physic") == 0 ?
				DAMAGE_TYPE_PHYSIC : DAMAGE_TYPE_MAGIC);
		}

		public override int getArmor() {
			return (int)(getRealStats(BonusStats.BONUS_ARMOR, _soliderSpec.amor));
		}

		public override int getResistance() {
			return (int) (getRealStats(BonusStats.BONUS_RESIS, _soliderSpec.resistance));
		}

		// Status

		public override float getBoundingRange() {
			return 0f;
		}

		// end status

		public override void endStun() {
			if (isDied()) {
				return;
			}

			if (isIdle()) {
				if (!isDefending()) {
					// An idle marcher resumes its saved path after the stun.
					move(_saveMovePath, true);
					dispatchEvent(_eventContinueMove);
				}
			}
			else if (checkTargetAlive()) {
				// Clearing the target first lets setMoveToTarget accept it again, so the
				// move-to-attack event is raised once more.
				BaseEntity target = _attackTarget;
				_attackTarget = null;
				setMoveToTarget(target);
			}
		}

		public override void teleport(Vector2 position, float duration) {
			if (isDied()) {
				return;
			}

			if (!isIdle()) {
				// Both sides of the engagement are cleared, whatever the target was fighting.
				_attackTarget.setAttackTarget(null);
				_attackTarget = null;
			}

			_isMoving = false;
			setPosition(position);

			Affecting affect = addAffect(Affecting.AFFECT_TELEPORTING, duration);
			// When the affect ends, EventEndOfTeleport resumes the path and reports the teleport.
			affect.addEventHandler(EventCommand.AFFECT_END, _eventEndOfTeleport);
		}

		public override void inTornado() {
			if (isDied()) {
				return;
			}

			if (!isIdle()) {
				_attackTarget.setAttackTarget(null);
				_attackTarget = null;
			}

			_isMoving = false;
			// _isMoving was cleared just above, so the defender's start point is taken from its
			// current position.
			if (isDefending() && _startPosition == null) {
				_startPosition = (_isMoving ? new Vector2(_movePath[0]) : new Vector2(_position));
			}
			// Being disabled makes other units drop this one in checkTargetAlive.
			setEnable(false);

			// A duration of -1 leaves the affect in place until endTornado removes it.
			addAffect(Affecting.AFFECT_TORNADO, -1f);
		}

		public override void endTornado(int newPathId, Vector2[] path) {
			setEnable(true);
			_affectings.Remove(Affecting.AFFECT_TORNADO);

			if (isDefending()) {
				// Defenders walk back to the start point saved in inTornado.
				move(_startPosition);
			}
			else {
				// Marchers take the given path reversed, together with its new id.
				_saveMovePath = Vector2.reverse(path);
				_pathId = newPathId;
				move(_saveMovePath, true);
			}
			dispatchEvent(_eventContinueMove);
		}

		public override void slow(float duration, float slowRate, string skillName) {
			// There is one slow bonus per skill name; hitting again only refreshes its duration.
			BonusStats bonus = getBonus(BonusStats.BONUS_SPEED, skillName);
			if (bonus == null) {
				bonus = addBonus(BonusStats.BONUS_SPEED, skillName, new BonusStatsDuration(0d, -slowRate, duration));
			}
			((BonusStatsDuration)bonus).duration = duration;
		}

		public override void invisible() {
			if (isIdle()) {
				// Untimed invisibility is possible only while idle, and removeInvisible ends it
				// when a target is taken.
				addAffect(Affecting.AFFECT_INVISIBLE, -1f);
			}
		}

		public override void burrowInvisible() {
			if (isIdle()) {
				addAffect(Affecting.AFFECT_BURROWS, -1f);
			}
		}

		// end set effect

		// Revive & Death

		public virtual void revive() {
			// Re-enables the soldier, resets it with full HP and stuns it briefly for 0.5.
			_isEnable = true;
			init();
			setHp(getMaxHp());
			stun(0.5f);
		}

		public override bool isFlyUnit() {
			// A move type of "1" or "fly" marks a flying unit.
			return (_soliderSpec.moveType.CompareTo("1") == 0 || _soliderSpec.moveType.CompareTo("fly") == 0);
		}

		public override ISFSObject toSFSObject () {
			ISFSObject obj = new SFSObject();
			obj.PutInt("id", id);
			obj.PutFloat("x", _position.x);
			obj.PutFloat("y", _position.y);
			obj.PutInt("pathId", _pathId);
			obj.PutInt("nextPointId", _movePathIndex);
			// -1 means the soldier has no owning tower; moveRevert is true for soldiers of the
			// player who is not player one.
			obj.PutInt("ownerId", (_tower != null ? getTower().id : -1));
			obj.PutSFSObject("soldierSpec", _soliderSpec.toSFSObject());
			if (_extension.getPlayer(playerId) != null) {
				obj.PutBool("moveRevert", !_extension.getPlayer(playerId).isPlayerOne());
			}
			else {
				obj.PutBool("moveRevert", false);
			}
			return obj;
		}

		public override void setPosition(Vector2 pos) {
			base.setPosition(pos);
			_updatePosition = true;
		}

		public ISFSObject fetchMoveData() {
			// Returns null when nothing has moved since the last fetch.
			if (!_updatePosition) {
				return null;
			}

			ISFSObject obj = new SFSObject();
			obj.PutInt("id", id);
			obj.PutFloat("x", _position.x);
			obj.PutFloat("y", _position.y);
			obj.PutInt("pathId", _pathId);
			obj.PutInt("nextPointId", _movePathIndex);
			obj.PutFloat("moveSpeed", getMoveSpeed());
			_updatePosition = false;
			return obj;
		}

		// inner class

		/**
		 * End of teleport effect, continue previous move path. 
		 */
		private class EventEndOfTeleport : BaseInternalEventHandler {

			private BaseSolider parent;

			public EventEndOfTeleport(BaseSolider parent) {
				this.parent = parent;
			}

			public override void execute(Event eve) {
				// Only marchers resume a path, but the teleported event is sent in both cases.
				if (parent._saveMovePath != null) {
					parent.move(parent._saveMovePath, true);
					parent.dispatchEvent(parent._eventContinueMove);
				}

				parent.dispatchEvent(parent._eventTeleported);
			}
		}

		/**
		 * When soldier reach to end of path will go to tower.
		 */
		private class EventMoveEndOfPath : BaseInternalEventHandler {

			private BaseSolider parent;

			public EventMoveEndOfPath(BaseSolider parent) {
				this.parent = parent;
			}

			public override void execute(Event eve) {
				// end of movement
				if (parent.isIdle() && !parent.isDefending() &&
					parent._movePathIndex == parent._saveMovePath.Length - 1) {
					parent.onMoveEndOfPath();
				}
			}
		}
	}
}
