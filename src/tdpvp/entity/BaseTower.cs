/*
 * Base behaviour for a stationary tower that spawns soldiers, sends them to a camp point and
 * shoots at the nearest candidate in range. Each tick, gameLoop advances the spawn timer (only for
 * an attacking owner) and attack advances the attack timer. When a timer reaches its threshold it
 * resets to zero and runs either spawnSolider or attack(). Stats are read from _towerSpec through
 * getRealStats with a BonusStats id, so setTowerSpec must run before most getters, spawning or
 * serialising. Soldiers of the current soldier spec count against getLimitSolider, and soliderDied
 * releases that count.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.manager.tower;
using tdpvp.util.events;
using tdpvp.manager.solider;
using tdpvp.skill;
using tdpvp.manager.map;
using tdpvp.util;
using tdpvp.manager.upgrade;
using TowerDefense.Data;
using TowerSpecification = tdpvp.manager.tower.TowerSpecification;
using SoliderSpecification = tdpvp.manager.solider.SoliderSpecification;

namespace tdpvp.entity
{
    /// <summary>
    /// Stationary: move, setMoveToTarget and setAttackTarget do nothing. Armor, resistance, live
    /// and coin are all reported as 0.
    /// </summary>
    public abstract class BaseTower : BaseEntity
    {
        /// <summary>
        /// Rally point for defending soldiers; once a tower spec is set, setCampPoint keeps it
        /// within getRange() of the tower.
        /// </summary>
        protected Vector2 _campPoint;
        protected List<TowerTypeUpgrade> _upgrades;
        protected TowerSpecification _towerSpec;
        protected SoliderSpecification _soliderSpec;
        /// <summary>
        /// Every soldier this tower has created, including those from spawnSoliderFromOutSide. No
        /// code in this class removes entries, so readers filter with isEnable().
        /// </summary>
        protected List<BaseSolider> _soliders;
        /// <summary>
        /// Soldiers that were counted into _currentSolider, so soliderDied decrements once per
        /// counted soldier and ignores the rest.
        /// </summary>
        private HashSet<BaseSolider> _countedSoliders = new HashSet<BaseSolider>();
        /// <summary>
        /// Number of counted soldiers, checked against getLimitSolider before each spawn attempt.
        /// </summary>
        protected int _currentSolider;
        /// <summary>
        /// Seconds since the last spawn; like _attackTimeCounter it is reset to zero rather than
        /// reduced, so leftover time is dropped.
        /// </summary>
        protected float _spawnTimeCounter;
        protected float _attackTimeCounter;
        protected BaseEntity _attackTarget;

        /// <summary>
        /// One event object reused for every attack; raiseAttackEvent overwrites its parameters
        /// before each dispatch.
        /// </summary>
        protected Event _eventTowerAttack;

        public BaseTower()
            : base()
        {
            _campPoint = new Vector2();
            _upgrades = null;
            _towerSpec = null;
            _soliderSpec = null;
            _soliders = new List<BaseSolider>();
            _spawnTimeCounter = 0.0f;
            _attackTimeCounter = 0.0f;
            _currentSolider = 0;
            // Inherited bullet list, created empty for each tower.
            _bullets = new List<BulletData>();
            _attackTarget = null;

            _eventTowerAttack = new Event(EventCommand.TOWER_ATTACK);
        }

        public override void move(float dt)
        {

        }

        public override void gameLoop(float delta)
        {
            // Spawning depends on the owner's mode, not on canAction, so it keeps running even
            // while the tower cannot act.
            if (_extension.getPlayer(playerId).isAttackPlayer())
                checkTimeToSpawnSolider(delta);
        }

        public override void attack(float delta)
        {
            // The attack timer does not advance while the tower cannot act, so it pauses instead
            // of building up.
            if (!canAction())
            {
                return;
            }
            checkTimeToAttack(delta);
        }

        public override void beingAttacked(int minDamage, int maxDamage, BaseEntity attacker)
        {
            // Towers take damage only under BattlePvPExtension; under any other extension hits are
            // ignored.
            if (_extension is BattlePvPExtension)
            {
                base.beingAttacked(minDamage, maxDamage, attacker);
            }
        }

        protected float getSpawnTime()
        {
            return (float)getRealStats(BonusStats.BONUS_SPAWN_SOLIDERS, _soliderSpec.spawn);
        }

        protected void checkTimeToSpawnSolider(float delta)
        {
            _spawnTimeCounter += delta;

            // Example: with a spawn time of 5 and ticks of 0.3 s, the counter reaches 5.1 on the
            // 17th tick, a spawn happens and the extra 0.1 is lost.
            if (_spawnTimeCounter >= getSpawnTime())
            {
                _spawnTimeCounter = 0;

                List<IEntity> newSoliders = spawnSolider(_soliderSpec);
                if (newSoliders != null && newSoliders.Count > 0)
                {
                    setSpawnSoliderSkill(newSoliders);
                    // Under auto attack the new soldiers are not sent to the camp point, but the
                    // spawn event is raised either way.
                    if (!_extension.getPlayer(playerId).isAutoAttackCommand())
                    {
                        solidersMoveToCampPoint(newSoliders.ToArray());
                    }
                    _extension.getPlayer(playerId).raiseEventSpawnSoliders(newSoliders);
                }
            }
        }

        public virtual void setTowerSpec(TowerSpecification spec)
        {
            _towerSpec = spec;
            // Must follow the _towerSpec assignment because getMaxHp reads the new spec, so every
            // spec change, levelUp included, refills HP.
            setHp(getMaxHp());
            // Looked up by tower spec id and this entity's level, then pushed to existing soldiers
            // so that old and new units share one spec.
            _soliderSpec = SoliderSpecificationManager.instance.getSpecByTowerSpecId(_towerSpec.towerSpecId, level);

            foreach (BaseSolider solider in _soliders)
            {
                solider.setSoliderSpecification(_soliderSpec);
            }

            setupSkills(_towerSpec.skills);
        }

        protected virtual void solidersMoveToCampPoint(Object[] newSoliders)
        {
            // Uses the middle path of the camp point's path group (index Count/2, e.g. 1 of 3 or 2
            // of 4) and the point on it nearest the camp point.
            int groupId = _extension.getMapInfo().findGroupIndex(_campPoint);
            List<Vector2[]> paths = _extension.getMapInfo().getListPaths(groupId);
            Vector2 nearestPath = Vector2.nearestPoint(paths[paths.Count / 2], _campPoint);

            foreach (object solider_ in newSoliders)
            {
                BaseSolider solider = (BaseSolider)solider_;
                if (solider.isEnable() && !solider.isDied())
                {
                    // Each axis gets an offset in [-0.4, 0.4]; a Range result of 0.25 gives -0.4 +
                    // 0.2 = -0.2, so soldiers spread around the point instead of stacking.
                    solider.move(new Vector2(nearestPath.x + (-0.4f + UnityEngine.Random.Range(0f, 1f) * 0.8f),
                        nearestPath.y + (-0.4f + UnityEngine.Random.Range(0f, 1f) * 0.8f)));
                }
            }
        }

        public virtual int getLimitSolider()
        {
            return (int)this.getRealStats(BonusStats.BONUS_SOLIDERS, _towerSpec.limitSoldiers);
        }

        public virtual List<IEntity> spawnSolider(SoliderSpecification soliderSpec)
        {
            int numSpawn = soliderSpec.unitPerSpawn;
            int i = 0;

            List<IEntity> newSoliders = new List<IEntity>();
            BaseSolider solider;

            // Stops early once the limit is reached. A null from createSolider still uses up one
            // of the unitPerSpawn attempts.
            while (i < numSpawn && _currentSolider < getLimitSolider())
            {
                solider = _extension.getPlayer(playerId).createSolider(soliderSpec, level);

                if (solider != null)
                {
                    solider.setPosition(_position);
                    solider.setTower(this);
                    _soliders.Add(solider);
                    newSoliders.Add(solider);

                    // Only soldiers of the tower's current soldier spec count toward the limit;
                    // soldiers of another spec passed in are tracked but not counted.
                    if (soliderSpec.soliderSpecId == _soliderSpec.soliderSpecId)
                    {
                        _countedSoliders.Add(solider);
                        _currentSolider++;
                    }
                }

                i++;
            }

            return newSoliders;
        }


        /// <summary>
        /// Copies the tower's skill levels onto the same-named skills of each new soldier; skills
        /// the soldier lacks are skipped.
        /// </summary>
        private void setSpawnSoliderSkill(List<IEntity> soliders)
        {
            BaseSolider solider;
            foreach (IEntity spawnSolider in soliders)
            {
                solider = (BaseSolider)spawnSolider;
                foreach (KeyValuePair<string, BaseSkill> kv in _skills)
                {
                    if (solider.getSkill(kv.Key) != null)
                    {
                        solider.getSkill(kv.Key).setLevel(kv.Value.getLevel());
                    }
                }
            }
        }

        /// <summary>
        /// Creates a soldier outside the spawn timer at the given level. It joins _soliders but is
        /// not counted toward the limit, gets no skill-level sync and is not sent to the camp
        /// point. Returns null when createSolider does.
        /// </summary>
        public IEntity spawnSoliderFromOutSide(SoliderSpecification soliderSpec, int level)
        {
            BaseSolider solider = _extension.getPlayer(playerId).createSolider(soliderSpec, level);

            if (solider != null)
            {
                solider.setPosition(_position);
                solider.setTower(this);
                _soliders.Add(solider);
            }

            return solider;
        }

        public void soliderDied(BaseSolider solider)
        {
            // Disabled soldiers and soldiers never counted are not subtracted, matching the
            // increments in spawnSolider.
            if (solider.isEnable() && _countedSoliders.Remove(solider))
            {
                _currentSolider--;
            }
        }

        protected virtual List<BaseEntity> findAttackTargets()
        {
            return _extension.findOtherSoliderInRange(getRange(), _position, playerId, false);
        }

        protected void attack()
        {
            // Keeps the current target while it is alive, enabled and strictly inside range;
            // otherwise it clears the target and scans again.
            if (_attackTarget == null || _attackTarget.isDied() || !_attackTarget.isEnable()
                || _attackTarget.getPosition().distance(_position) >= getRange())
            {
                _attackTarget = null;

                List<BaseEntity> attackTargets = findAttackTargets();
                float minDistance = float.MaxValue;

                foreach (BaseEntity target in attackTargets)
                {
                    // Compares squared distances, so no square roots are needed. Because of <=, a
                    // later candidate at equal distance replaces an earlier one.
                    if (target.getPosition().sqrDistance(_position) <= minDistance)
                    {
                        _attackTarget = target;
                        minDistance = target.getPosition().sqrDistance(_position);
                    }
                }
            }

            if (_attackTarget != null)
            {
                // If no candidate is found nothing happens, but the timer has already been reset,
                // so the next try waits a full cooldown.
                onAttack(_attackTarget);
            }
        }

        public float getAttackSpeed()
        {
            return (float)getRealStats(BonusStats.BONUS_ATK_SPEED, _towerSpec.atkSpeed);
        }

        protected void checkTimeToAttack(float delta)
        {
            _attackTimeCounter += delta;

            // The bonus-adjusted atkSpeed acts as a cooldown in seconds between attacks, so a
            // larger value means slower firing.
            if (_attackTimeCounter >= getAttackSpeed())
            {
                _attackTimeCounter = 0;
                attack();
            }
        }

        protected override void raiseAttackEvent(BaseEntity target, Vector2 position, float duration)
        {
            // A missing target is sent as id -1 and a missing position as Vector2.ZERO.
            _eventTowerAttack.putParam(EventCommandKey.SOLIDERS, target != null ? target.id : -1);
            _eventTowerAttack.putParam(EventCommandKey.POSITION, position != null ? position : Vector2.ZERO);
            _eventTowerAttack.putParam(EventCommandKey.DURATION, duration);

            ISFSArray skillArray = new SFSArray();
            // Only skills that are both enabled and active go out with the attack.
            foreach (BaseSkill skill in _skills.Values)
            {
                if (skill.isEnabled() && skill.isActived())
                    skillArray.AddSFSObject(skill.toSFSObject());
            }

            _eventTowerAttack.putParam(EventCommandKey.SKILLS, skillArray);
            dispatchEvent(_eventTowerAttack);
        }

        public List<BaseSolider> getDefenceSoldiers()
        {
            List<BaseSolider> defenceSoldiers = new List<BaseSolider>();
            foreach (BaseSolider solider in _soliders)
            {
                // Defence soldiers are enabled, standing still, in defending mode and idle; only
                // these follow a new camp point.
                if (solider.isEnable() && !solider.isMoving() && solider.isDefending() && solider.isIdle())
                {
                    defenceSoldiers.Add(solider);
                }
            }

            return defenceSoldiers;
        }

        public List<BaseSolider> getAttackingSoldiers()
        {
            List<BaseSolider> attackSoldiers = new List<BaseSolider>();
            foreach (BaseSolider solider in _soliders)
            {
                // Unlike getDefenceSoldiers, this does not check isMoving, so moving soldiers can
                // be included.
                if (solider.isEnable() && !solider.isDefending() && solider.isIdle())
                {
                    attackSoldiers.Add(solider);
                }
            }

            return attackSoldiers;
        }

        public List<BaseSolider> getAliveSoliders()
        {
            List<BaseSolider> soliders = new List<BaseSolider>();
            foreach (BaseSolider solider in _soliders)
            {
                if (solider.isEnable())
                {
                    soliders.Add(solider);
                }
            }

            return soliders;
        }

        public Vector2 getCampPoint()
        {
            return _campPoint;
        }

        public void setCampPoint(Vector2 point)
        {
            // Clamps the point onto the range circle. Example: tower at (0,0), range 3, point
            // (6,8); the offset has length 10 > 3, normalises to (0.6,0.8) and scales to
            // (1.8,2.4).
            if (_towerSpec != null && this._position.distance(point) > getRange())
            {
                point.sub(_position);
                point.normalize();
                point.multiply(getRange());
                point.add(_position);
            }

            // Set into the existing _campPoint rather than replacing the reference.
            _campPoint.set(point);

            List<BaseSolider> defenceSoldiers = getDefenceSoldiers();
            solidersMoveToCampPoint(defenceSoldiers.ToArray());
        }

        public void setTowerUpgrades(List<TowerTypeUpgrade> upgrades)
        {
            _upgrades = upgrades;
            foreach (TowerTypeUpgrade upgradeType in _upgrades)
            {
                applyUpgrade(upgradeType.upgradeType, upgradeType.level);
            }
        }

        private void applyUpgrade(int upgradeType, int level)
        {
            // Levels of zero or below, and levels with no specification, add no skill.
            if (level <= 0)
                return;
            UpgradeType type = UpgradeTypeManager.instance.getUpgrade(upgradeType);
            SpecificationUpgradeType spec = UpgradeTypeManager.instance.getSpecificationUpgrade(upgradeType, level);
            if (spec == null)
            {
                return;
            }

            // Builds the skill by reflection from type.className under the tdpvp.skill.tower
            // namespace, passing this tower to its constructor. If the name does not resolve,
            // Type.GetType returns null and Activator.CreateInstance throws.
            BaseSkill upgradeSkill = (BaseSkill)Activator.CreateInstance(Type.GetType("tdpvp.skill.tower." + type.className), this);
            upgradeSkill.setExtension(_extension);
            upgradeSkill.setSkillType(type.name, type.localizeName, spec.attributes, type.description);
            _skills.Add(upgradeSkill.getName(), upgradeSkill);
        }

        public TowerSpecification getTowerSpec()
        {
            return _towerSpec;
        }

        public void bonusSoliderSpec(int bonusStats, double raw, float multiply)
        {
            // The raw bonus is added before scaling, and the result is truncated: armor 10, raw 5,
            // multiply 0.2 gives (10+5)*1.2 = 18. Bonus ids other than armor and resistance are
            // ignored.
            if (bonusStats == BonusStats.BONUS_ARMOR)
            {
                _soliderSpec.amor += (int)raw;
                _soliderSpec.amor = (int)(_soliderSpec.amor * (1 + multiply));
            }

            if (bonusStats == BonusStats.BONUS_RESIS)
            {
                _soliderSpec.resistance += (int)raw;
                _soliderSpec.resistance = (int)(_soliderSpec.resistance * (1 + multiply));
            }
        }

        public int getCurrentSoliders()
        {
            return _currentSolider;
        }

        public override void setMoveToTarget(BaseEntity target)
        {
            //do nothing
        }

        public override void setAttackTarget(BaseEntity target)
        {
            //do nothing
        }

        public override float getRange()
        {
            return (float)getRealStats(BonusStats.BONUS_RANGE, _towerSpec.range);
        }

        public override int getAttackDamage()
        {
            return (int)getRealStats(BonusStats.BONUS_ATK, _towerSpec.dame);
        }

        public override int getMaxAttackDamage()
        {
            return (int)getRealStats(BonusStats.BONUS_MAX_ATK, _towerSpec.maxDame);
        }

        public override float getBulletSpeed()
        {
            return _towerSpec.bulletSpeed;
        }

        public override int getDamageType()
        {
            // A damage type string of "0" or "Physic" means physical; any other value means magic.
            return _towerSpec.dameType.Equals("0") || _towerSpec.dameType.Equals("Physic")
                ? BaseEntity.DAMAGE_TYPE_PHYSIC : BaseEntity.DAMAGE_TYPE_MAGIC;
        }

        public override int getMaxHp()
        {
            return (int)getRealStats(BonusStats.BONUS_HP, _towerSpec.hp);
        }

        public override int getLive()
        {
            return 0;
        }

        public override int getCoin()
        {
            return 0;
        }

        public override float getBoundingRange()
        {
            return 0.3f;
        }

        public override int getArmor()
        {
            return 0;
        }

        public override int getResistance()
        {
            return 0;
        }

        public override bool isIdle()
        {
            return true;
        }

        public bool levelUp(int level, int supLevel)
        {
            // The spec is found by tower type, target level, sub-level and this entity's level. On
            // success setTowerSpec refills HP, swaps the soldier spec and reruns skill setup. If
            // no spec exists it returns false and changes nothing.
            TowerSpecification spec = TowerSpecificationManager.instance.getSpec(_towerSpec.towerType, level, supLevel, this.level);
            if (spec != null)
            {
                setTowerSpec(spec);
                return true;
            }

            return false;
        }

        public override bool levelUpSkill(string name)
        {
            // Passed on to every soldier in _soliders, disabled ones included.
            if (base.levelUpSkill(name))
            {
                foreach (BaseEntity solider in _soliders)
                    solider.levelUpSkill(name);
                return true;
            }

            return false;
        }

        protected override void onDie()
        {
            base.onDie();
            // All of the tower's soldiers die instantly along with it.
            foreach (BaseSolider solider in _soliders)
            {
                solider.dieInstant();
            }
        }

        public override ISFSObject toSFSObject()
        {
            ISFSObject obj = new SFSObject();
            obj.PutInt("id", id);
            obj.PutInt("towerType", type);
            obj.PutFloat("x", _position.x);
            obj.PutFloat("y", _position.y);
            obj.PutInt("ownerId", playerId);
            obj.PutFloat("campx", _campPoint.x);
            obj.PutFloat("campy", _campPoint.y);
            obj.PutFloat("bounding", getBoundingRange());
            obj.PutInt("limitSol", getLimitSolider());

            // put datain SFSObject
            ISFSObject towerSpecSFS = _towerSpec.toSFSObject();
            // Overwrites the spec's base range with the bonus-adjusted range.
            towerSpecSFS.PutFloat("range", getRange());
            obj.PutSFSObject("towerSpec", towerSpecSFS);
            // soldierSpec is left out when no soldier spec is set.
            if (_soliderSpec != null)
            {
                obj.PutSFSObject("soldierSpec", _soliderSpec.toSFSObject());
            }

            ISFSArray upgradeTowerSFSArray = new SFSArray();
            TowerSpecification nextTowerSpec;
            int index = 1;
            // Lists every upgrade option for the next tower level by trying sub-level 1, 2, and so
            // on until getSpec returns null. If options exist only for 1 and 2, the array holds
            // two entries.
            do
            {
                nextTowerSpec = TowerSpecificationManager.instance.getSpec(_towerSpec.towerType, _towerSpec.level + 1, index, level);
                if (nextTowerSpec != null)
                {
                    upgradeTowerSFSArray.AddSFSObject(nextTowerSpec.toSFSObject());
                    index++;
                }
            } while (nextTowerSpec != null);
            obj.PutSFSArray("towersLvUp", upgradeTowerSFSArray);

            ISFSArray skillsSFSArray = new SFSArray();
            foreach (BaseSkill skill in _skills.Values)
            {
                skillsSFSArray.AddSFSObject(skill.getFullData());
            }
            obj.PutSFSArray("skillsData", skillsSFSArray);

            return obj;
        }
    }
}
