/*
 * Simulates one battle unit: hit points, timed status affects, named stat bonuses, path or timed
 * movement, projectiles in flight, and skills that hook into attacking, being hit and dying. An
 * attack queues a BulletData, bulletsUpdate ticks it, and on arrival onBulletArrived lets skills
 * react before beingAttacked on the target applies affects, resistance and skill reductions and
 * then directDamage. Changes to hp or to the affect set raise a dirty flag, which fetchDirtyData
 * turns into a snapshot and clears. Stun, freeze, lifetime and damage-over-time affects call back
 * into the entity through the nested handler objects created in the constructor.
 */
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using tdpvp.skill;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.entity
{
    public abstract partial class BaseEntity : EventDispatcher, IEntity
    {
        /// <summary>
        /// id is the key written into every dirty-data snapshot.
        /// </summary>
        public int id;
        public int type;
        public int playerId;
        public int level;

        /// <summary>
        /// Static, so one generator is shared by every entity; beingAttacked draws its damage roll
        /// from UnityEngine.Random instead.
        /// </summary>
        private static System.Random random = new System.Random();

        public System.Random Random
        {
            get
            {
                return random;
            }
        }

        /// <summary>
        /// The attacker's damage type decides whether the target's armor or its resistance reduces
        /// the hit.
        /// </summary>
        public static int DAMAGE_TYPE_PHYSIC = 0;
        public static int DAMAGE_TYPE_MAGIC = 1;

        /// <summary>
        /// Keyed by skill name; setupSkills uses Add, so two skills with the same name make it
        /// throw.
        /// </summary>
        protected Dictionary<String, BaseSkill> _skills = new Dictionary<String, BaseSkill>();
        /// <summary>
        /// While any bullet is pending, onAttack starts no new basic attack.
        /// </summary>
        protected List<BulletData> _bullets = new List<BulletData>();
        /// <summary>
        /// Stat type to named bonuses. It stays null until the first addBonus, which is why every
        /// reader checks for null.
        /// </summary>
        protected Dictionary<int, Dictionary<string, BonusStats>> _bonus;
        protected BaseBattle _extension;
        /// <summary>
        /// At most one affect per type; addAffect with a duration refreshes an existing entry
        /// instead of adding a second.
        /// </summary>
        protected Dictionary<int, Affecting> _affectings = new Dictionary<int, Affecting>();

        /// <summary>
        /// Set when the hp value changes or an affect is added or removed; cleared only by
        /// fetchDirtyData.
        /// </summary>
        protected bool _isDirty;
        protected int _hp;
        protected Vector2 _position = new Vector2();
        protected bool _isEnable = true;
        protected Vector2[] _movePath;
        /// <summary>
        /// Index of the waypoint the unit is currently heading toward.
        /// </summary>
        protected int _movePathIndex;
        protected float _moveSpeed;
        protected bool _isMoving;

        /// <summary>
        /// Timed moves ignore move speed and interpolate over _moveDuration, with _moveDeltaTime as
        /// elapsed time.
        /// </summary>
        protected bool _isMoveByTime;
        protected float _moveDuration;
        protected float _moveDeltaTime;
        /// <summary>
        /// _moveVector holds the unit direction to the current waypoint; _moveTo is a scratch
        /// vector rewritten on every tick.
        /// </summary>
        protected Vector2 _moveVector = new Vector2();
        protected Vector2 _moveTo = new Vector2();

        /// <summary>
        /// Built once and dispatched again on every death or completed move.
        /// </summary>
        protected Event _eventDie = new Event(EventCommand.ON_DIE);
        protected Event _eventMoveCompleted = new Event(EventCommand.MOVE_COMPLETE);
        /// <summary>
        /// Each handler is bound to this entity and attached to affects by stun, frozen,
        /// dieAfterTime and the damage-over-time methods.
        /// </summary>
        protected BaseInternalEventHandler _eventAffectStunEnd;
        protected BaseInternalEventHandler _eventDamagePerSeconds;
        protected BaseInternalEventHandler _eventDieAfterTime;

        public BaseEntity()
        {
            _eventAffectStunEnd = new EventAffectStunEnd(this);
            _eventDamagePerSeconds = new EventDamagePerSeconds(this);
            _eventDieAfterTime = new EventDieAfterTime(this);
        }

        /// <summary>
        /// Forwards to every skill, so setupSkills must have run first for skills to be
        /// initialized.
        /// </summary>
        public virtual void init()
        {
            foreach (var skill in _skills.Values)
            {
                skill.init();
            }
        }

        /// <summary>
        /// Every enabled skill gets onBulletArrived, even after one has claimed the hit;
        /// isIgnoreBasicDamage is asked only when that call returns true. Basic damage is skipped
        /// if any skill claims it, if the bullet had no target (attackPosition), or if the target
        /// is already dead.
        /// </summary>
        protected virtual void onBulletArrived(
            BaseEntity target, Vector2 bulletPosition, string skillBullet)
        {
            bool ignore = false;
            foreach (var skill in _skills.Values)
            {
                if (skill.isEnabled()
                && skill.onBulletArrived(target, bulletPosition, skillBullet)
                && skill.isIgnoreBasicDamage())
                {
                    ignore = true;
                }
            }

            if (!ignore && target != null && !target.isDied())
            {
                bulletOnDamage(target, bulletPosition);
            }
        }

        /// <summary>
        /// Passes the attacker's min and max damage; the target rolls the actual value.
        /// </summary>
        protected virtual void bulletOnDamage(BaseEntity target, Vector2 bulletPosition)
        {
            target.beingAttacked(
                getAttackDamage(), getMaxAttackDamage(),
                this);
        }

        /// <summary>
        /// Order matters: roll, damage multiplier affect, weakness totem bonus, magic resistance
        /// ignore, resistance reduction, then each enabled skill in turn. Skills receive a
        /// truncated int, and a zero result stops the loop.
        /// </summary>
        public virtual void beingAttacked(int minDamage, int maxDamage, BaseEntity attacker)
        {
            // The int overload of Range excludes its upper bound, so the +1 makes maxDamage itself
            // reachable.
            float finalDamage = UnityEngine.Random.Range(minDamage, maxDamage + 1);
            float resistance = attacker.getDamageType() == DAMAGE_TYPE_PHYSIC
                ? getArmor() : getResistance();

            if (haveAffect(Affecting.AFFECT_CAUSE_MULTIPLY_DAME))
            {
                finalDamage *= getAffect(Affecting.AFFECT_CAUSE_MULTIPLY_DAME).getAffectValue();
            }

            if (haveAffect(Affecting.AFFECT_WEAKNESS_TOTEM))
            {
                // Adds a fraction of the current damage: a value of 0.25 turns 80 into 100.
                finalDamage += finalDamage * getAffect(Affecting.AFFECT_WEAKNESS_TOTEM).getAffectValue();
            }

            if (haveAffect(Affecting.AFFECT_IGNORE_RESIS)
            && attacker.getDamageType() == DAMAGE_TYPE_MAGIC)
            {
                resistance = 0;
            }

            // With resistance 50 the cut is 100 * 0.6 / 1.5 = 40, so 100 damage becomes 60;
            // resistance 0 leaves damage unchanged.
            finalDamage -= finalDamage * (resistance * 0.012f) / (1 + 0.01f * resistance);

            foreach (var skill in _skills.Values)
            {
                if (skill.isEnabled())
                {
                    finalDamage = skill.onDamage(attacker, (int)finalDamage);
                    if (finalDamage == 0)
                    {
                        break;
                    }
                }
            }

            directDamage((int)finalDamage);
        }

        public virtual int getDamageType()
        {
            return DAMAGE_TYPE_PHYSIC;
        }

        /// <summary>
        /// getAffect throws KeyNotFoundException for a missing type, so callers test haveAffect
        /// first.
        /// </summary>
        public bool haveAffect(int affect)
        {
            return _affectings.ContainsKey(affect);
        }

        public Affecting getAffect(int affect)
        {
            return _affectings[affect];
        }

        /// <summary>
        /// Bypasses armor, resistance and skills; the damage-over-time handler uses it directly. A
        /// negative value raises hp, capped by setHp.
        /// </summary>
        public void directDamage(int damage)
        {
            // Only the hit that takes a living unit to hp at or below zero calls onDie.
            bool wasDied = isDied();
            setHp(
                getHp() - damage);

            if (!wasDied && getHp() <= 0)
            {
                onDie();
            }
        }

        /// <summary>
        /// Affects are cleared after skills run, so a dead unit carries no stun or freeze; the
        /// entity is disabled only after the die event has been dispatched.
        /// </summary>
        protected virtual void onDie()
        {
            foreach (var skill in _skills.Values)
            {
                if (skill.isEnabled())
                {
                    skill.onDie();
                }
            }

            _affectings.Clear();
            dispatchEvent(_eventDie);
            _isEnable = false;
        }

        public int getHp()
        {
            return _hp;
        }

        /// <summary>
        /// Caps at getMaxHp but sets no floor, so hp can go below zero, which isDied treats as
        /// dead. For example, with max 100 and hp 90, healing 30 sets 100. The dirty flag is raised
        /// only when the value actually changes.
        /// </summary>
        public void setHp(int hp)
        {
            var finalValue = Math.Min(
                getMaxHp(), hp);

            if (finalValue != _hp)
            {
                _hp = finalValue;
                _isDirty = true;
            }
        }

        /// <summary>
        /// Iterates a copy so expired affects can be removed inside the loop. Each affect is
        /// updated before its isStillAffect check, and every removal marks the entity dirty.
        /// </summary>
        public virtual void affectUpdate(float delta)
        {
            foreach (var t in _affectings.ToList())
            {
                t.Value.update(delta);
                if (!t.Value.isStillAffect())
                {
                    _affectings.Remove(t.Key);
                    _isDirty = true;
                }
            }

            bonusUpdate(delta);
        }

        /// <summary>
        /// Only BonusStatsDuration entries count down and vanish at zero or below; other bonuses
        /// stay until replaced. An emptied inner map is kept.
        /// </summary>
        private void bonusUpdate(float delta)
        {
            if (_bonus == null)
            {
                return;
            }

            foreach (var type in _bonus.Values)
            {
                foreach (var it in type.ToList())
                {
                    if (it.Value is BonusStatsDuration)
                    {
                        ((BonusStatsDuration)it.Value).duration -= delta;
                        if (((BonusStatsDuration)it.Value).duration <= 0)
                        {
                            type.Remove(it.Key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two passes. The first updates every bullet, including any added by arrival callbacks
        /// during this tick, since Count is reread. The second removes arrived bullets from the end
        /// so indexes stay valid. Because update calls run each time the timer has passed, the
        /// removal step is what limits a bullet to one arrival.
        /// </summary>
        public virtual void bulletsUpdate(float delta)
        {
            for (int i = 0; i < _bullets.Count; i++)
            {
                var bull = _bullets[i];
                bull.update(delta);
            }

            for (int i = _bullets.Count - 1; i >= 0; --i)
            {
                if (_bullets[i].isArrived())
                {
                    _bullets.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Squared distance keeps the comparison without a square root; strict less-than keeps the
        /// first of equal points, and an empty path gives 0.
        /// </summary>
        protected int findNearestPathIndex(Vector2[] path, Vector2 position)
        {
            float length = float.MaxValue;
            int index = 0;

            for (int j = 0, length2 = path.Length; j < length2; j++)
            {
                if (path[j].sqrDistance(position) < length)
                {
                    length = path[j].sqrDistance(position);
                    index = j;
                }
            }

            return index;
        }

        /// <summary>
        /// Starting from the nearest point heads for the waypoint after it, so the unit does not
        /// turn back: if point 2 of 5 is nearest, the target is point 3. When the nearest point is
        /// the last one, it stays the target.
        /// </summary>
        public void move(Vector2[] path, bool fromNearPoint)
        {
            _isMoveByTime = false;
            _movePath = path;
            _movePathIndex = 0;
            _isMoving = true;

            if (fromNearPoint)
            {
                _movePathIndex = findNearestPathIndex(_movePath, _position);
                if (_movePathIndex < _movePath.Length - 1)
                {
                    _movePathIndex++;
                }
            }

            calculateMoveVector(_movePath[_movePathIndex]);
        }

        public void move(Vector2 to)
        {
            Vector2[] path = { to };
            move(path, false);
        }

        /// <summary>
        /// The flags are set after the path move because that call resets _isMoveByTime. The copy
        /// matters because setPosition writes into _position in place, so a shared reference would
        /// move along with the unit.
        /// </summary>
        public void move(Vector2 to, float duration)
        {
            // A timed move is a two-point path from a copy of the current position.
            Vector2[] path = { new Vector2(_position), to };
            move(path, false);
            _isMoveByTime = true;
            _moveDeltaTime = 0;
            _moveDuration = duration;
        }

        /// <summary>
        /// While canAction is false the path and index are kept, so movement resumes where it
        /// stopped.
        /// </summary>
        public virtual void move(float dt)
        {
            if (!canAction())
            {
                return;
            }

            if (_isMoving)
            {
                if (_isMoveByTime)
                {
                    onMoveByTime(dt);
                }
                else
                {
                    onMove(dt);
                }
            }
        }

        /// <summary>
        /// The step is direction times speed times dt, compared by squared length. With speed 2 and
        /// dt 0.5 the step is 1; if the waypoint is 0.8 away the unit snaps onto it and the
        /// remaining 0.2 is dropped rather than carried toward the next point.
        /// </summary>
        protected void onMove(float dt)
        {
            float speed = getMoveSpeed();
            _moveTo.set(_moveVector.x * speed * dt, _moveVector.y * speed * dt);

            if (_moveTo.sqrLength() >= _position.sqrDistance(_movePath[_movePathIndex]))
            {
                setPosition(_movePath[_movePathIndex]);
                moveEnd();
            }
            else
            {
                _moveTo.add(_position);
                setPosition(_moveTo);
            }
        }

        /// <summary>
        /// Either turns toward the next waypoint or stops and dispatches the move-complete event.
        /// </summary>
        protected void moveEnd()
        {
            if (_movePathIndex < _movePath.Length - 1)
            {
                _movePathIndex++;
                calculateMoveVector(_movePath[_movePathIndex]);
            }
            else
            {
                _isMoving = false;
                dispatchEvent(_eventMoveCompleted);
            }
        }

        protected void calculateMoveVector(Vector2 target)
        {
            _moveVector = target.getSub(_position);
            _moveVector.normalize();
        }

        public float getMoveSpeed()
        {
            return (float)getRealStats(BonusStats.BONUS_SPEED, _moveSpeed);
        }

        /// <summary>
        /// All raw bonuses are added first, then the multipliers are summed: raw 10 with bonuses
        /// (+2, 0.1) and (+0, 0.2) gives (10 + 2) * 1.3 = 15.6.
        /// </summary>
        protected double getRealStats(int statsType, double rawValue)
        {
            if (_bonus == null)
            {
                return rawValue;
            }

            Dictionary<string, BonusStats> match;
            _bonus.TryGetValue(statsType, out match);
            if (match == null || match.Count == 0)
            {
                return rawValue;
            }

            double multiply = 0;
            foreach (var v in match.Values)
            {
                rawValue += v.rawBonus;
                multiply += v.multiplyBonus;
            }

            return rawValue * (1 + multiply);
        }

        /// <summary>
        /// Silence is absent here on purpose of the code's rules: it blocks only skill starts and
        /// skill attacks, not movement or basic attacks.
        /// </summary>
        public virtual bool canAction()
        {
            return !isDied()
                && !haveAffect(Affecting.AFFECT_STUN)
                && !haveAffect(Affecting.AFFECT_TORNADO)
                && !haveAffect(Affecting.AFFECT_WRATH_OF_FOREST)
                && !haveAffect(Affecting.AFFECT_FROZEN)
                ;
        }

        /// <summary>
        /// Uses only points 0 and 1, so it relies on the two-point path built by the timed move.
        /// With duration 2 and 0.5 elapsed, the unit is a quarter of the way along.
        /// </summary>
        protected void onMoveByTime(float dt)
        {
            _moveDeltaTime += dt;
            if (_moveDeltaTime >= _moveDuration)
            {
                setPosition(_movePath[1]);
                _isMoving = false;
                dispatchEvent(_eventMoveCompleted);
            }
            else
            {
                // The offset is the full span from point 0 to point 1 times the elapsed fraction.
                _moveTo.set((_movePath[1].x - _movePath[0].x) *
                            (_moveDeltaTime / _moveDuration),
                            (_movePath[1].y - _movePath[0].y) *
                            (_moveDeltaTime / _moveDuration));
                _moveTo.add(_movePath[0]);
                setPosition(_moveTo);
            }
        }

        /// <summary>
        /// Copies the coordinates, so the caller's vector is never aliased; getPosition, by
        /// contrast, returns the live instance.
        /// </summary>
        public virtual void setPosition(Vector2 pos)
        {
            _position.set(pos.x, pos.y);
        }

        /// <summary>
        /// A unit that cannot act starts no skills; silence blocks skill starts but not endSkills.
        /// </summary>
        public virtual void startSkills(float delta)
        {
            if (!canAction())
            {
                return;
            }

            if (!haveAffect(Affecting.AFFECT_SILENT))
            {
                foreach (var skill in _skills.Values)
                {
                    if (skill.isEnabled())
                    {
                        skill.onStartExecute(delta);
                    }
                }
            }
        }

        public virtual void attack(float delta)
        {}

        /// <summary>
        /// Runs whatever the stun or silence state.
        /// </summary>
        public virtual void endSkills(float delta)
        {
            foreach (var skill in _skills.Values)
            {
                if (skill.isEnabled())
                {
                    skill.onEndExecute();
                }
            }
        }

        public virtual void gameLoop(float delta)
        {
        }

        public virtual bool isEnable()
        {
            return _isEnable;
        }

        /// <summary>
        /// Both enabling and disabling stop movement; a new move or resumeMove is needed to go on.
        /// </summary>
        public virtual void setEnable(bool enable)
        {
            _isEnable = enable;
            _isMoving = false;
        }

        public virtual bool isDied()
        {
            return _hp <= 0;
        }

        /// <summary>
        /// Skills created later get the current extension inside setupSkills.
        /// </summary>
        public void setExtension(BaseBattle ext)
        {
            _extension = ext;
            foreach (var skill in _skills.Values)
            {
                skill.setExtension(ext);
            }
        }

        public bool isMoving()
        {
            return _isMoving;
        }

        public BaseBattle getExtension()
        {
            return _extension;
        }

        protected virtual void raiseAttackEvent(BaseEntity target, Vector2 position, float duration)
        {
        }

        public virtual ISFSObject toSFSObject()
        {
            return null;
        }

        public void setMoveSpeed(float speed)
        {
            _moveSpeed = speed;
        }

        /// <summary>
        /// The JSON is an array of skill type ids. Each is resolved through SkillTypeManager and
        /// built by reflection from packageName.className with this entity as the only constructor
        /// argument. A class name that does not resolve makes Type.GetType return null and creation
        /// throw. Earlier skills are discarded first.
        /// </summary>
        protected void setupSkills(string json)
        {
            _skills.Clear();
            ISFSArray skillsInfo = SFSArray.NewFromJsonData(json);
            for (int i = 0; i < skillsInfo.Size(); i++)
            {
                var skillType = SkillTypeManager.instance.getSkillType(skillsInfo.GetInt(i));
                BaseSkill skill = (BaseSkill)Activator.CreateInstance(
                                                        Type.GetType(skillType.packageName + "." + skillType.className),
                                                        new object[] { this, });
                skill.setExtension(_extension);
                skill.setSkillType(skillType);
                _skills.Add(skill.getName(), skill);
            }
        }

        /// <summary>
        /// No basic attack happens with no target, with a bullet in flight, or under the death
        /// aura. Unless the unit is silenced, the first enabled skill whose onAttack returns true
        /// replaces the basic attack.
        /// </summary>
        protected void onAttack(BaseEntity target)
        {
            if (target == null
                || _bullets.Count > 0
                || haveAffect(Affecting.AFFECT_DEATH_AURA))
            {
                return;
            }

            if (!haveAffect(Affecting.AFFECT_SILENT))
            {
                foreach (var skill in _skills.Values)
                {
                    if (skill.isEnabled()
                        && skill.onAttack(target))
                    {
                        return;
                    }
                }
            }

            // target.getPosition returns the target's live vector, so the bullet's arrival point
            // follows the target as it moves.
            attackTarget(target, target.getPosition(), null);
        }

        /// <summary>
        /// Flight time is distance divided by bullet speed, so 10 units at speed 5 takes 2 seconds.
        /// With no target or zero speed it is 0, and the bullet arrives on the next bulletsUpdate.
        /// </summary>
        public void attackTarget(BaseEntity target, Vector2 position, string skill)
        {
            float duration = 0;
            if (target != null && getBulletSpeed() != 0)
            {
                duration = target.getPosition().distance(_position) / getBulletSpeed();
            }
            attackTarget(target, position, duration, skill);
        }

        public Vector2 getPosition()
        {
            return _position;
        }

        public void attackTarget(BaseEntity target, Vector2 position, float duration, string skill)
        {
            _bullets.Add(new BulletData(this, target, position, duration, skill));
            raiseAttackEvent(target, position, duration);
        }

        public bool isInvisible()
        {
            return haveAffect(Affecting.AFFECT_INVISIBLE)
                   || haveAffect(Affecting.AFFECT_BURROWS);
        }

        /// <summary>
        /// Moves flying units out of the given list into the result, scanning from the end so
        /// removals are safe; the result is therefore in reverse order. A null or empty input gives
        /// null, not an empty list.
        /// </summary>
        public static List<BaseEntity> exclusiveFlyEntities(List<BaseEntity> entities)
        {
            if (entities == null || entities.Count == 0)
            {
                return null;
            }

            var results = new List<BaseEntity>();
            for (int i = entities.Count - 1; i >= 0; --i)
            {
                if (entities[i].isFlyUnit())
                {
                    results.Add(entities[i]);
                    entities.RemoveAt(i);
                }
            }

            return results;
        }

        public virtual bool isFlyUnit()
        {
            return false;
        }

        /// <summary>
        /// Returns null for an unknown name, which levelUpSkill treats as failure.
        /// </summary>
        public BaseSkill getSkill(string name)
        {
            BaseSkill skill;
            _skills.TryGetValue(name, out skill);
            return skill;
        }

        public virtual bool levelUpSkill(string name)
        {
            var skill = getSkill(name);
            return skill != null && skill.levelUp();
        }

        /// <summary>
        /// Unlike directDamage, it calls onDie without checking whether the entity was already
        /// dead.
        /// </summary>
        public virtual void dieInstant()
        {
            setHp(0);
            onDie();
        }

        /// <summary>
        /// Through EventAffectStunEnd, the end of the stun affect calls endStun.
        /// </summary>
        public void stun(float duration)
        {
            var affect = addAffect(Affecting.AFFECT_STUN, duration, 0);

            affect.addEventHandler(EventCommand.AFFECT_END,
                        _eventAffectStunEnd);
        }

        public virtual void endStun()
        {
        }

        public virtual void teleport(Vector2 position, float duration)
        {
        }

        public virtual void inTornado()
        {
        }

        /// <summary>
        /// The key must be absent: Dictionary.Add throws ArgumentException on a duplicate, so use
        /// the duration overload to refresh.
        /// </summary>
        public void addAffect(int key, Affecting affect)
        {
            if (!_affectings.ContainsKey(key))
            {
                _isDirty = true;
            }

            _affectings.Add(key, affect);
        }

        public Affecting addAffect(int type, float duration, float value)
        {
            Affecting aff;
            if (_affectings.ContainsKey(type))
            {
                aff = _affectings[type];
                aff.reAffect(duration, value);
            }
            else
            {
                aff = new Affecting(type, duration, value);
                addAffect(type, aff);
            }

            return aff;
        }

        /// <summary>
        /// The name identifies the source, so applying a bonus under the same name replaces it
        /// rather than stacking.
        /// </summary>
        public BonusStats addBonus(int statsType, string name, BonusStats bonusStats)
        {
            if (_bonus == null)
            {
                _bonus = new Dictionary<int, Dictionary<string, BonusStats>>();
            }

            Dictionary<string, BonusStats> types;
            if (!_bonus.TryGetValue(statsType, out types))
            {
                types = new Dictionary<string, BonusStats>();
                _bonus.Add(statsType, types);
            }

            types[name] = bonusStats;
            return bonusStats;
        }

        public virtual void slow(float duration, float slowRate, string skillName)
        {
        }

        public BonusStats getBonus(int statsType, string name)
        {
            if (_bonus == null || !_bonus.ContainsKey(statsType))
            {
                return null;
            }

            BonusStats bonus;
            _bonus[statsType].TryGetValue(name, out bonus);
            return bonus;
        }

        public virtual int getMovePathIndex()
        {
            return _movePathIndex;
        }

        /// <summary>
        /// When the lifetime affect ends, its handler calls onEndOfLifeTime, which by default kills
        /// the unit outright.
        /// </summary>
        public void dieAfterTime(float duration)
        {
            var affect = addAffect(Affecting.AFFECT_LIFE_TIME, duration, 0);
            affect.addEventHandler(EventCommand.AFFECT_END,
                _eventDieAfterTime);
        }

        protected virtual void onEndOfLifeTime()
        {
            dieInstant();
        }

        /// <summary>
        /// Every second, EventDamagePerSeconds deals the affect's value, truncated, through
        /// directDamage, so armor does not apply.
        /// </summary>
        public void burning(float duration, int damage)
        {
            var affect = addAffect(Affecting.AFFECT_BURNING, duration, damage);
            affect.fixedSchedule(1, _eventDamagePerSeconds);
        }

        /// <summary>
        /// Marks the entity dirty only if an affect was really removed.
        /// </summary>
        public void removeAffect(int type)
        {
            if (_affectings.Remove(type))
            {
                _isDirty = true;
            }
        }

        /// <summary>
        /// Returns null when nothing changed. Otherwise it returns id, hp and the list of active
        /// affect types, leaving out the array when there are none, and clears the flag so the next
        /// call returns null until something changes again.
        /// </summary>
        public virtual ISFSObject fetchDirtyData()
        {
            ISFSObject returnData = null;
            if (_isDirty)
            {
                returnData = new SFSObject();
                returnData.PutInt("id", id);
                returnData.PutInt("hp", getHp());
                if (_affectings.Count > 0)
                {
                    ISFSArray arr = new SFSArray();
                    foreach (var kv in _affectings)
                    {
                        arr.AddInt(kv.Value.getAffectType());
                    }
                    returnData.PutSFSArray("affect", arr);
                }

                _isDirty = false;
            }

            return returnData;
        }

        public void poison(float duration, int damage)
        {
            var affect = addAffect(Affecting.AFFECT_POISON, duration, damage);
            affect.fixedSchedule(1, _eventDamagePerSeconds);
        }

        /// <summary>
        /// Adds a stun and a separate damaging affect of the same length; either one alone blocks
        /// canAction.
        /// </summary>
        public void wrathOfForest(float duration, int damage)
        {
            stun(duration);
            var affect = addAffect(Affecting.AFFECT_WRATH_OF_FOREST, duration, damage);
            affect.fixedSchedule(1, _eventDamagePerSeconds);
        }

        /// <summary>
        /// A targetless bullet: on arrival only skill hooks run, and unlike attackTarget no attack
        /// event is raised.
        /// </summary>
        public void attackPosition(Vector2 position, float duration, string skill)
        {
            _bullets.Add(new BulletData(this, null, position, duration, skill));
        }

        public virtual void burrowInvisible()
        {
        }

        /// <summary>
        /// Shares the stun-end handler, so thawing also calls endStun.
        /// </summary>
        public void frozen(float duration)
        {
            var affect = addAffect(Affecting.AFFECT_FROZEN, duration, 0);
            affect.addEventHandler(EventCommand.AFFECT_END,
                _eventAffectStunEnd);
        }

        /// <summary>
        /// Unlike the timed overload, this also disables the entity; unFrozen reverses both the
        /// flag and the affect.
        /// </summary>
        public void frozen()
        {
            _isEnable = false;

            addAffect(Affecting.AFFECT_FROZEN, -1, 0);
        }

        /// <summary>
        /// Only the flag changes; the path and index stay, so resumeMove continues toward the same
        /// waypoint.
        /// </summary>
        public void pauseMove()
        {
            _isMoving = false;
        }

        public void resumeMove()
        {
            _isMoving = true;
        }

        public virtual void endTornado(int newPathId, Vector2[] path)
        {}

        public virtual void bleeding(float duration, int damage)
        {
            var affect = addAffect(Affecting.AFFECT_BLEEDING, duration, damage);
            affect.fixedSchedule(1, _eventDamagePerSeconds);
        }

        /// <summary>
        /// Capped at max hp by setHp; it does not re-enable a unit that died.
        /// </summary>
        public virtual void healing(int hp)
        {
            setHp(getHp() + hp);
        }

        public virtual void invisible()
        {}

        public void unFrozen()
        {
            _isEnable = true;
            removeAffect(Affecting.AFFECT_FROZEN);
        }

        public bool isDirty()
        {
            return _isDirty;
        }

        public void setDirty()
        {
            _isDirty = true;
        }

        /// <summary>
        /// Clears both affects that make isInvisible true.
        /// </summary>
        public void removeInvisible()
        {
            removeAffect(Affecting.AFFECT_INVISIBLE);
            removeAffect(Affecting.AFFECT_BURROWS);
        }

        /// <summary>
        /// A timer for one projectile. It keeps the arrival position by reference, and a null skill
        /// becomes an empty string.
        /// </summary>
        public class BulletData
        {
            private BaseEntity _target;
            private Vector2 _arrivedPosition;
            private string _skill;
            private float _duration;
            private float _currentTime;
            private BaseEntity parent;

            public BulletData(BaseEntity parent, BaseEntity target, Vector2 arrivedPosition, float duration, string skill)
            {
                this.parent = parent;
                _target = target;
                _arrivedPosition = arrivedPosition;
                _duration = duration;
                _currentTime = 0;
                _skill = skill == null ? String.Empty : skill;
            }

            /// <summary>
            /// Once the timer has passed, every further update calls run again, so the owner must
            /// drop arrived bullets.
            /// </summary>
            public void update(float dt)
            {
                _currentTime += dt;
                if (_currentTime >= _duration)
                {
                    run();
                }
            }

            public void run()
            {
                parent.onBulletArrived(_target, _arrivedPosition, _skill);
            }

            public bool isArrived()
            {
                return _currentTime >= _duration;
            }
        }

        private class EventDieAfterTime : BaseInternalEventHandler
        {
            private BaseEntity parent;

            public EventDieAfterTime(BaseEntity parent)
            {
                this.parent = parent;
            }

            public override void execute(Event eve)
            {
                parent.onEndOfLifeTime();
            }
        }

        private class EventAffectStunEnd : BaseInternalEventHandler
        {
            private BaseEntity parent;

            public EventAffectStunEnd(BaseEntity parent)
            {
                this.parent = parent;
            }

            public override void execute(Event eve)
            {
                parent.endStun();
            }
        }
        private class EventDamagePerSeconds : BaseInternalEventHandler
        {
            private BaseEntity parent;

            public EventDamagePerSeconds(BaseEntity parent)
            {
                this.parent = parent;
            }

            public override void execute(Event eve)
            {
                // The event's target must be the Affecting that scheduled it; its float value is
                // truncated to whole damage.
                Affecting affecting = (Affecting)eve.target;
                parent.directDamage((int)affecting.getAffectValue());
            }
        }
    }
}
