/*
 * Holds one participant's match state: hit points, coins, towers, fallen soldiers, summonable
 * minions, used items and the chosen hero. It turns player actions into events dispatched on
 * itself. Tower building, removal, upgrades and camp moves, attack commands, spawns, item use and
 * deaths each dispatch a reusable Event that carries the affected entity or value as parameters.
 * Coin and hp changes raise a dirty flag, which fetchDirtyData clears while it serializes the
 * basic snapshot. _userInfo must be assigned before level lookups, hero, item, upgrade or
 * full-info calls, because they read it directly.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using tdpvp.util;
using tdpvp.util.events;
using tdpvp.manager.wave;
using tdpvp.manager.solider;
using tdpvp.manager.summon;
using tdpvp.manager.classtype;
using tdpvp.manager.tower;
using tdpvp.skill;
using TowerDefense.Data;
using TowerSpecification = tdpvp.manager.tower.TowerSpecification;
using SoliderSpecification = tdpvp.manager.solider.SoliderSpecification;
using Sfs2X.Entities.Data;
using tdpvp.entity.solider;

namespace tdpvp.entity
{
    public class Player : EventDispatcher
    {
        private int _hp;
        private int _playerId;
        private int _classType;
        private int _playerOrder; // index of players array in the game
        /// <summary>
        /// Decides which extra data toSFSObjectWithAllInfo sends (minion ids for attackers, item
        /// types for defenders) and makes createHero return null when true.
        /// </summary>
        private bool _isAttackPlayer;
        private int _coin;
        private bool _isAutoAttack;
		public UserInfo _userInfo { get; set; }
		/// <summary>
		/// Throws if _userInfo has not been assigned; createTower uses this value as the new
		/// tower's level.
		/// </summary>
		public int getUserLevel() { return _userInfo.level; }

        // Player's towers
        Dictionary<int, BaseTower> _towers;
        // died soliders
        List<BaseSolider> _diedSoliders;
        // minions can summon
        Dictionary<int, long> _minions;
        // used items
        List<int> _usedItem;
        // Hero Info
        private int _heroId;
        /// <summary>
        /// Assigned by createHero; getHero(int) reads its id, so a hero must have been created
        /// before that call.
        /// </summary>
        private BaseHeroSolider _hero;

        // Player events
        private Event _eventUseItem;
        /// <summary>
        /// Each event object is created once in the constructor and reused for every dispatch of
        /// its command, with its parameters set again before each dispatch.
        /// </summary>
        private Event _eventCreateTower;
        private Event _eventRemoveTower;
        private Event _eventAttackCmd;
        private Event _eventTowerCampChange;
        private Event _eventTowerUpgrade;
        private Event _eventSpawnSoliders;
        private Event _eventSoliderDied;

        /// <summary>
        /// Raised by setCoin, setHp and setDirty; only fetchDirtyData clears it.
        /// </summary>
        protected bool _isDirty;

        /// <summary>
        /// _minions stays null and _heroId stays -1 until they are set, so isReady is false for a
        /// new player; hp and class type start at the int default of zero.
        /// </summary>
        public Player(int playerOrder, int playerId)
        {
            _isAutoAttack = false;
            _playerId = playerId;
            _towers = new Dictionary<int, BaseTower>();
            _diedSoliders = new List<BaseSolider>();
            _usedItem = new List<int>();
            _playerOrder = playerOrder;
            _coin = 0;
            _minions = null;
            _heroId = -1;

            _eventUseItem = new Event(EventCommand.USE_ITEM);
            _eventCreateTower = new Event(EventCommand.BUILD_TOWER);
            _eventRemoveTower = new Event(EventCommand.REMOVE_TOWER);
            _eventAttackCmd = new Event(EventCommand.ATTACK_CMD);
            _eventTowerCampChange = new Event(EventCommand.TOWER_CAMP);
            _eventTowerUpgrade = new Event(EventCommand.LEVELUP_TOWER);
            _eventSpawnSoliders = new Event(EventCommand.SPAWN_SOLIDERS);
            _eventSoliderDied = new Event(EventCommand.MONSTER_DIE);
        }

        public virtual int getPlayerId()
        {
            return _playerId;
        }

        public int getUserId()
        {
            return _userInfo.userId;
        }

        public int getPlayerClass()
        {
            return _classType;
        }

        public void setPlayerClass(int classType)
        {
            _classType = classType;
        }

        public bool isAutoAttackCommand()
        {
            return _isAutoAttack;
        }

        public void setAutoAttackCommand(bool value)
        {
            _isAutoAttack = value;
        }

        /// <summary>
        /// Builds only on a free spot, and getTower(position) ignores died towers, so a removed
        /// tower's position can be built on again. Returns null when the spot is taken or when
        /// createTower refuses.
        /// </summary>
        public BaseTower buildTower(int towerType, Vector2 position)
        {
            if (this.getTower(position) == null)
            {
                // create new tower
                return this.createTower(towerType, position);
            }

            return null;
        }

        /// <summary>
        /// Serializes the fields sent with every update; the nested uIn object is filled from
        /// ShareData rather than from _userInfo.
        /// </summary>
        public ISFSObject toSFSObject()
        {
            ISFSObject sfsPlayer = new SFSObject();
            sfsPlayer.PutInt("playerId", this.getPlayerId());
            sfsPlayer.PutInt("hp", _hp);
            sfsPlayer.PutInt("playerOrder", _playerOrder);
            sfsPlayer.PutInt("coin", _coin);
            sfsPlayer.PutBool("isAttackPlayer", _isAttackPlayer);
            ISFSObject sfsUserInfo = new SFSObject();
            sfsUserInfo.PutUtfString("usrn", ShareData.Username);
            sfsUserInfo.PutInt("pvpRank", ShareData.MyUserInfo.pvpRank);
            sfsPlayer.PutSFSObject("uIn", sfsUserInfo);
            return sfsPlayer;
        }

        public bool isAttackPlayer()
        {
            return _isAttackPlayer;
        }

        /// <summary>
        /// Adds to the basic snapshot the level-1, sub-level-0 spec of each tower type the class
        /// allows, skipping types that have no spec; for an unknown class type only the basic
        /// snapshot is returned. Attackers also get their minion spec ids when they have any, and
        /// defenders get the item types whose quantity is above zero.
        /// </summary>
        public ISFSObject toSFSObjectWithAllInfo()
        {
            ISFSObject sfsPlayer = this.toSFSObject();

            ClassType _classTypeObject = ClassTypeManager.instance.getClassType(_classType);
            if (_classTypeObject == null)
            {
                return sfsPlayer;
            }
            // player can use towers
            TowerSpecification towerSpec;
            ISFSArray sfsTowerSpec = new SFSArray();
			foreach (int towerType in _classTypeObject.towerTypeList) {
				towerSpec = TowerSpecificationManager.instance.getSpec (towerType, 1, 0);
				if (towerSpec != null) {
					sfsTowerSpec.AddSFSObject (towerSpec.toSFSObject ());
				}
			}
            sfsPlayer.PutSFSArray("towerSpec", sfsTowerSpec);

            // attack player minions
            if(this.isAttackPlayer() && _minions != null && _minions.Count > 0) {
                sfsPlayer.PutIntArray("minions", _minions.Keys.ToArray());
			}
			// defence player item
			else if (!isAttackPlayer ()) {
				List<int> itemTypes = new List<int> ();
				foreach (SkillItemData skillItem in _userInfo.ListSkillItem) {
					if (skillItem.quantity > 0) {
						itemTypes.Add (skillItem.itemType);
					}
				}
				sfsPlayer.PutIntArray ("itemType", itemTypes.ToArray ());
			}

            return sfsPlayer;
        }

        /// <summary>
        /// All coin changes go through here so the dirty flag is raised; callers check the cost
        /// before they subtract.
        /// </summary>
        public void setCoin(int coin)
        {
            _coin = coin;
            _isDirty = true;
        }

        /// <summary>
        /// Refuses with null when no level-1 spec exists for the user's level or when coins are
        /// short. Otherwise it creates the tower class by reflection from the name TowerTypeManager
        /// gives, inside tdpvp.entity.tower, and applies the user's upgrades. It then dispatches
        /// BUILD_TOWER, deducts the cost (100 coins with cost 70 leaves 30) and stores the tower
        /// under its id.
        /// </summary>
        private BaseTower createTower(int towerType, Vector2 position)
        {
            TowerSpecification towerSpec = TowerSpecificationManager.instance.getSpec(towerType, 1, 0, this.getUserLevel());
            if (towerSpec == null)
            {
                return null;
            }

            if (_coin < towerSpec.cost)
            {
                return null;
            }
            
			string className = TowerTypeManager.instance.getClassName(towerType);
            // The class name must match a BaseTower subclass in tdpvp.entity.tower, or the cast or
            // instantiation fails.
            BaseTower newTower = (BaseTower)Activator.CreateInstance(Type.GetType("tdpvp.entity.tower." + className));
            newTower.playerId = this.getPlayerId();
            newTower.type = towerType;
			newTower.level = this.getUserLevel ();
            newTower.setPosition(position);
            newTower.setTowerSpec(towerSpec);

			if (_userInfo != null && _userInfo.ListTowerUpgrade.ContainsKey (towerType)) {
				newTower.setTowerUpgrades (_userInfo.ListTowerUpgrade [towerType]);
			}
			
            _eventCreateTower.putParam(EventCommandKey.TOWER, newTower);
            this.dispatchEvent(_eventCreateTower);

            // calculate coin
            setCoin(_coin - towerSpec.cost);

            // Dictionary.Add throws if a tower with the same id is already stored.
            _towers.Add(newTower.id, newTower);
            return newTower;
        }

        /// <summary>
        /// Kills the tower instantly and dispatches REMOVE_TOWER, but the tower stays in _towers,
        /// so getTower(id) and getAllTower still return it. No coins are given back here.
        /// </summary>
        public bool removeTower(int towerId)
        {
            if (_towers.ContainsKey(towerId)) {
                BaseTower tower = _towers[towerId];
				tower.dieInstant ();
                _eventRemoveTower.putParam(EventCommandKey.TOWER, tower);
                this.dispatchEvent(_eventRemoveTower);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts the hero only when the user owns it and its training value is 0. Any other id
        /// resets _heroId to -1, which leaves isReady depending on minions alone.
        /// </summary>
        public bool setHeroId(int heroId)
        {
            HeroInfoData info = _userInfo.GetHeroInfoById(heroId);
            if (info != null && info.training == 0)
            {
                _heroId = heroId;
                return true;
            }
            _heroId = -1;
            return false;
        }

        public UserInfo getUserInfo()
        {
            return _userInfo;
        }

        /// <summary>
        /// Only defenders with a selected hero get one; otherwise null. The spec is looked up with
        /// the hero bonus as a string and built through createSolider, so that soldier type must be
        /// a BaseHeroSolider or the cast throws. Every skill above level 0 is then set on the new
        /// hero.
        /// </summary>
        public virtual BaseHeroSolider createHero()
        {
            HeroInfoData info = _userInfo.GetHeroInfoById(_heroId);
            if (this.isAttackPlayer() || info == null)
            {
                return null;
            }

            _hero = (BaseHeroSolider)this.createSolider(SoliderSpecificationManager.instance.getSpec(info.heroType, info.heroLevel, info.heroBonus.ToString()), info.heroLevel);
            _hero.setHeroInfo(info);
			foreach (HeroSkillData skill in info.SkillData) {
				if (skill.level > 0) {
					_hero.getSkill (skill.name).setLevel (skill.level);
				}
			}

            return _hero;
        }

        public BaseHeroSolider getHero(int entityId)
        {
            return _hero.id == entityId ? _hero : null;
        }

        public BaseHeroSolider getHero()
        {
            return _hero;
        }

        /// <summary>
        /// True only when the spec id is in _minions and the current tick count has reached the
        /// value stored for it; false while _minions is null.
        /// </summary>
        public bool canSpawnMinion(int monsterSpecId)
        {
            return _minions != null && _minions.ContainsKey(monsterSpecId)
                && DateTime.Now.Ticks >= _minions[monsterSpecId];
        }

        /// <summary>
        /// Ready once a hero id above 0 is chosen or at least one minion is available; a hero id of
        /// 0 does not count.
        /// </summary>
        public bool isReady()
        {
            return (_heroId > 0 || (_minions != null && _minions.Count > 0));
        }

        /// <summary>
        /// Linear scan in which died towers are skipped, so only a live tower occupies a spot.
        /// </summary>
        public BaseTower getTower(Vector2 position)
        {
            foreach (KeyValuePair<int, BaseTower> tower in _towers)
            {
                if (!tower.Value.isDied() && tower.Value.getPosition().equals(position))
                {
                    return tower.Value;
                }
            }
            return null;
        }

        public BaseTower getTower(int towerId)
        {
            if (_towers.ContainsKey(towerId))
            {
                return _towers[towerId]; 
            }
            return null;
        }

        /// <summary>
        /// Live view of the dictionary values, including towers that removeTower has killed.
        /// </summary>
        public Dictionary<int, BaseTower>.ValueCollection getAllTower()
        {
            return _towers.Values;
        }

        /// <summary>
        /// Dispatches one ATTACK_CMD per tower with that tower's defence soldiers and move group
        /// -1. The same list is cleared after each dispatch, so its contents hold only while the
        /// handlers run.
        /// </summary>
        public void attack()
        {
            List<BaseSolider> soliders = new List<BaseSolider>();
            foreach (KeyValuePair<int, BaseTower> tower in _towers)
            {
                soliders.AddRange(tower.Value.getDefenceSoldiers());
                _eventAttackCmd.putParam(EventCommandKey.MOVE_GROUP, -1);
                _eventAttackCmd.putParam(EventCommandKey.SOLIDERS, soliders);
                this.dispatchEvent(_eventAttackCmd);
                soliders.Clear();
            }
        }

        public void attack(int towerId)
        {
            if (_towers.ContainsKey(towerId))
            {
                List<BaseSolider> soliders = _towers[towerId].getDefenceSoldiers();
                _eventAttackCmd.putParam(EventCommandKey.MOVE_GROUP, -1);
                _eventAttackCmd.putParam(EventCommandKey.SOLIDERS, soliders);
                this.dispatchEvent(_eventAttackCmd);
            }   
        }
        
        /// <summary>
        /// Uses move group -1 when no path group is given.
        /// </summary>
        public void attack(List<BaseSolider> soliders)
        {
            _eventAttackCmd.putParam(EventCommandKey.MOVE_GROUP, -1);
            _eventAttackCmd.putParam(EventCommandKey.SOLIDERS, soliders);
            this.dispatchEvent(_eventAttackCmd);
        }

        public void attack(List<BaseSolider> soliders, int pathGroup)
        {
            _eventAttackCmd.putParam(EventCommandKey.MOVE_GROUP, pathGroup);
            _eventAttackCmd.putParam(EventCommandKey.SOLIDERS, soliders);
            this.dispatchEvent(_eventAttackCmd);
        }

        /// <summary>
        /// Stops every soldier that any tower reports as attacking; no event is dispatched.
        /// </summary>
        public void defend()
        {
            List<BaseSolider> soliders = new List<BaseSolider>();
            foreach (KeyValuePair<int, BaseTower> tower in _towers)
            {
                soliders.AddRange(tower.Value.getAttackingSoldiers());
            }
            foreach (BaseSolider solider in soliders)
            {
                solider.stopMoving();
            }
        }

        /// <summary>
        /// Ignored for unknown or disabled towers.
        /// </summary>
        public void setTowerCampPosition(int towerId, Vector2 position)
        {            
            BaseTower tower = this.getTower(towerId);
            if (tower == null || !tower.isEnable())
            {
                return;
            }
            tower.setCampPoint(position);
            _eventTowerCampChange.putParam(EventCommandKey.TOWER, tower);
            this.dispatchEvent(_eventTowerCampChange);
        }
        
        /// <summary>
        /// Instantiates, by reflection, the class named for the spec's soldier type inside
        /// tdpvp.entity.solider, then fills in owner, type, level and spec. Position and spawn
        /// events are left to the caller.
        /// </summary>
        public virtual BaseSolider createSolider(SoliderSpecification soliderSpec, int level)
        {
            string className = SoliderTypeManager.instance.get(soliderSpec.soliderType).className;
            BaseSolider solider = (BaseSolider)Activator.CreateInstance(Type.GetType("tdpvp.entity.solider." + className));
            solider.playerId = this.getPlayerId();
            solider.type = soliderSpec.soliderType;
            solider.level = level;
            solider.setSoliderSpecification(soliderSpec);
            return solider;
        }

        /// <summary>
        /// Wraps the single entity in a list so that listeners always receive a list.
        /// </summary>
        public void raiseEventSpawnSoliders(IEntity solider)
        {
            raiseEventSpawnSoliders(new List<IEntity>() { solider });
        }

        public void raiseEventSpawnSoliders<T>(List<T> soliders)
        {
            _eventSpawnSoliders.putParam(EventCommandKey.SOLIDERS, soliders);
            this.dispatchEvent(_eventSpawnSoliders);
        }

        /// <summary>
        /// Walks _diedSoliders from newest to oldest. It stops at the first entry that no longer
        /// reports died or whose now-minus-died-time exceeds the window, so entries must be added
        /// in death order. Matches within range of position are returned.
        /// </summary>
        public List<BaseSolider> findDeadSoliderInTime(long milliseconds, float range, Vector2 position)
        {
            List<BaseSolider> soliders = new List<BaseSolider>();
            BaseSolider solider;
            long now = DateTime.Now.Ticks;
            for (int i = _diedSoliders.Count - 1; i >= 0; i--)
            {
                solider = _diedSoliders[i];
                if (solider.isDied() && (now - solider.getDiedTime() <= milliseconds))
                {
                    if (solider.getPosition().distance(position) <= range)
                    {
                        soliders.Add(solider);
                    }
				} else {
					break;
				}
            }
            return soliders;
        }

		/// <summary>
		/// Only soldiers that report died are recorded and announced with MONSTER_DIE; this method
		/// never trims the list.
		/// </summary>
		public void soliderDied(BaseSolider solider)
        {
			if (solider.isDied()) {
				_diedSoliders.Add (solider);
				_eventSoliderDied.putParam (EventCommandKey.BASE_ENTITY, solider);
				dispatchEvent (_eventSoliderDied);
			}
        }

        public int getOrder()
        {
            return _playerOrder;
        }

        /// <summary>
        /// Order 0 is player one.
        /// </summary>
        public bool isPlayerOne()
        {
            return _playerOrder == 0;
        }

        public int getHp()
        {
            return _hp;
        }

        /// <summary>
        /// Any value at or below zero dispatches a new PLAYER_DIED event, on every such call.
        /// </summary>
        public void setHp(int hp)
        {
            _hp = hp;
            if (_hp <= 0)
            {
                Event eventPlayerDied = new Event(EventCommand.PLAYER_DIED);
                this.dispatchEvent(eventPlayerDied);
            }
            _isDirty = true;
        }

        public int getCoin()
        {
            return _coin;
        }

        /// <summary>
        /// Prices the requested level and sub-level from its spec, reduced by the tower's
        /// decrease-cost affect. Coins are spent and LEVELUP_TOWER is dispatched only if
        /// tower.levelUp accepts.
        /// </summary>
        public bool levelUpTower(int towerId, int level, int supLevel)
        {
            BaseTower tower = _towers[towerId];
            if (tower == null)
            {
                return false;
            }
            TowerSpecification otherSpec = TowerSpecificationManager.instance.getSpec(tower.type, level, supLevel);
			if (otherSpec == null) {
				return false;
			}
			
			int price = otherSpec.cost;
			if (tower.haveAffect (Affecting.AFFECT_DECREASE_COST)) {
				// Example: cost 200 with an affect value of 0.25 gives (int)(200 * 0.75) = 150.
				price = (int)(price * (1 - tower.getAffect (Affecting.AFFECT_DECREASE_COST).getAffectValue ()));
			}
			
            if (price > _coin)
            {
                return false;
            }

            if (tower.levelUp(level, supLevel))
            {                
                setCoin(_coin - price);
				
                _eventTowerUpgrade.putParam(EventCommandKey.TOWER, tower);
                this.dispatchEvent(_eventTowerUpgrade);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The cost comes from the skill's own level-up cost. Coins are spent and LEVELUP_TOWER is
        /// dispatched only if the skill exists, is affordable and levelUpSkill succeeds.
        /// </summary>
        public bool levelUpTowerSkill(int towerId, string skillName)
        {
            BaseTower tower = _towers[towerId];
            if (tower == null)
            {
                return false;
            }
            tdpvp.skill.BaseSkill skill = tower.getSkill(skillName);
            if (skill != null)
            {
                int cost = skill.getLevelUpCost();
                if (cost <= this.getCoin())
                {
                    if (tower.levelUpSkill(skillName))
                    {                        
                        setCoin(_coin - cost);

                        _eventTowerUpgrade.putParam(EventCommandKey.TOWER, tower);
                        this.dispatchEvent(_eventTowerUpgrade);
                        return true;
                    }                    
                }
            }

            return false;
        }

        public void setAttackPlayer(bool attack)
        {
            _isAttackPlayer = attack;
        }

        /// <summary>
        /// Each item type can be used once per Player: it needs a quantity above 0 and must not
        /// already be in _usedItem. Success decrements the quantity stored in _userInfo and
        /// dispatches USE_ITEM with the type and position.
        /// </summary>
        public bool useItem(int itemType, Vector2 position)
        {
            SkillItemData item = _userInfo.ListSkillItem.FirstOrDefault(i => i.itemType == itemType);
            if (item == null || item.quantity <= 0 || _usedItem.Contains(itemType))
            {
                return false;
            }
            item.quantity--;
            _usedItem.Add(itemType);
            _eventUseItem.putParam(EventCommandKey.ITEM_TYPE, itemType);
            _eventUseItem.putParam(EventCommandKey.POSITION, position);
            this.dispatchEvent(_eventUseItem);
            return true;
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
        /// Returns the basic snapshot once per change and null otherwise; reading it resets the
        /// flag, so only the first caller after a change sees it.
        /// </summary>
        public ISFSObject fetchDirtyData()
        {
            if (_isDirty)
            {
                _isDirty = false;
                return this.toSFSObject();
            }
            return null;
        }
    }
}
