/*
 * Runs a tower-defence match as a Unity component. Awake builds the game loop, the entity lists
 * and the shared event handlers. Start loads the map, creates players through the subclass and
 * records the local entry, which starts the battle once canStartGame agrees. Entities live in a
 * list that the game loop walks each frame; additions and removals are staged in separate lists
 * and applied by the loop between passes, so no list changes while it is being walked. Players and
 * towers raise internal events that reach the handler objects built here, and subclasses decide
 * player setup, the start condition and end-of-game handling.
 */
namespace tdpvp
{
    using Sfs2X.Core;
    using Sfs2X.Entities;
    using Sfs2X.Entities.Data;
    using Sfs2X.Logging;
    using Sfs2X.Requests;
    using Sfs2X.Util;
    using manager.map;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using tdpvp.battle;
    using tdpvp.config;
    using tdpvp.entity;
    using tdpvp.entity.tower;
    using tdpvp.handler.request;
    using tdpvp.skill;
    using tdpvp.util;
    using tdpvp.util.events;    
    using UnityEngine;
    using TowerDefence.Network;
    using TowerDefense.Data;
    using Vector2 = tdpvp.util.Vector2;
    using Event = tdpvp.util.events.Event;

    public abstract  class BaseBattle : MonoBehaviour
    {
        /// <summary>
        /// Last id handed out by getEntityId; it starts at 0, so the first entity gets id 1.
        /// </summary>
        protected int _entityIdIncrease;
        protected Dictionary<int, Player> _players;
        protected Player _losePlayer;
        protected MapInfo _mapInfo;
        /// <summary>
        /// Count of calls to playerEnteredGame, compared against a fixed number in canStartGame.
        /// </summary>
        protected int _playerEnteredGame;
        protected List<IEntity> _entities;
        /// <summary>
        /// Staging list: entities passed to addEntity wait here until the game loop calls
        /// addNewEntities.
        /// </summary>
        protected List<IEntity> _newEntities;
        /// <summary>
        /// Entities already disabled by removeEntity that are waiting to leave _entities.
        /// </summary>
        protected List<IEntity> _removeEnties;
        protected BaseInternalEventHandler _eventPlayerDied;
        protected BaseInternalEventHandler _eventCreateTower;
        protected BaseInternalEventHandler _eventRemoveTower;
        protected BaseInternalEventHandler _eventTowerCamp;
        protected BaseInternalEventHandler _eventLevelUpTower;
        protected BaseInternalEventHandler _eventSpawnSoliders;
        protected BaseInternalEventHandler _eventAttackCommand;

        protected BattleGameloop BattleGameLoop;
        protected List<BaseClientRequestHandler> _requestHandlers;
        
        protected BaseBattle()
        {            
        }

        /// <summary>
        /// Unity calls Awake before Start, so the collections and event handlers exist before Start
        /// creates players that register those handlers.
        /// </summary>
        void Awake() {
            BattleGameLoop = new BattleGameloop(this);
            init();
        }

        void OnDestroy() {
            // Request handlers are only created in startBattle, so a component destroyed before
            // the battle started has none to release.
            if (_requestHandlers == null)
            {
                return;
            }
            foreach(BaseClientRequestHandler handler in _requestHandlers) {
                handler.OnDestroy();                
            }
            _requestHandlers.Clear();
        }

        private void Update()
        {
            // Called every frame; the loop itself chooses between a normal tick and the
            // end-of-game flow.
            BattleGameLoop.run();
        }

        public int getEntityId()
        {
            // Interlocked.Increment returns the new value, so ids run 1, 2, 3 and stay unique even
            // if called from more than one thread.
            return Interlocked.Increment(ref _entityIdIncrease);            
        }


        public void init()
        {                        
            _entities = new List<IEntity>();
            _newEntities = new List<IEntity>();
            _removeEnties = new List<IEntity>();
            _players = new Dictionary<int, Player>();                        
            initEventHandler();
            // initEvents must run before any createPlayer call, because createPlayer registers
            // these handler fields on each player.
            initEvents();
        }

        protected void initEventHandler()
        {
        }

        protected void initRequestHandler()
        {                        
            // Each handler is bound to one command; they are built only when the battle starts and
            // released in OnDestroy.
            _requestHandlers = new List<BaseClientRequestHandler>();
            _requestHandlers.Add(new BuildTowerHandler(Command.BUILD_TOWER, this));
            _requestHandlers.Add(new RemoveTowerHandler(Command.REMOVE_TOWER, this));
            _requestHandlers.Add(new TowerCampChangeHandler(Command.TOWER_CAMP, this));
            _requestHandlers.Add(new LevelUpTowerHandler(Command.LEVELUP_TOWER, this));
            _requestHandlers.Add(new LevelUpTowerSkillHandler(Command.LEVEL_UP_SKILL_TOWER, this));
            _requestHandlers.Add(new UnFrozenTowerHandler(Command.UNFROZEN_TOWER, this));
            _requestHandlers.Add(new MoveHeroCommandHandler(Command.MOVE_HERO, this));
            _requestHandlers.Add(new UseItemHandler(Command.USE_ITEM, this));
            _requestHandlers.Add(new PlayerSurrenderHandler(Command.PLAYER_SURRENDER, this));
            _requestHandlers.Add(new StartWaveCommandHandler(Command.START_WAVE, this));

        }

        protected void initEvents()
        {
            // One handler instance of each kind is shared by every player set up in createPlayer.
            _eventPlayerDied = new EventPlayerDied(this);
            _eventCreateTower = new EventCreateTowerHandler(this);
            _eventRemoveTower = new EventRemoveTowerHandler(this);
            _eventAttackCommand = new EventAttackCommandHandler(this);
            _eventTowerCamp = new EventTowerCampChange(this);
            _eventLevelUpTower = new EventLevelUpTower(this);
            _eventSpawnSoliders = new EventSpawnSolidersHandler(this);
        }

        public void playerEnteredGame()
        {                        
            Interlocked.Increment(ref _playerEnteredGame);
            // The check is an equality, so the start message and startBattle happen once, on the
            // call that reaches the required count; later calls pass by.
            if (canStartGame())
            {
                ISFSArray playersData = new SFSArray();
                foreach (KeyValuePair<int, Player> entry in _players)
                {
                    ISFSObject data = entry.Value.toSFSObjectWithAllInfo();
                    playersData.AddSFSObject(data);
                }
                // START_GAME carries every player's full data, the value of getTimeEndGame and the
                // campaign mode constant.
                SendData sendData = new SendData(Command.START_GAME);
                sendData.PutSFSArray("players", playersData);
                sendData.PutFloat("gameTime", getTimeEndGame());
                sendData.PutInt("rType", Const.GAME_MODE_CAMPAIGN);
                Sender.send(sendData);
                startBattle();
            }
        }

        protected virtual bool canStartGame()
        {
            // Default rule: the battle starts when the second player has entered.
            return _playerEnteredGame == 2;
        }

        public virtual void playerReady(int playerId)
        {
            //nothing
        }

        /// <summary>
        /// Sends the map layout strings so the client can build the scene; subclasses decide when
        /// to call it.
        /// </summary>
        protected virtual void enterGame()
        {            
            ISFSObject mapInfoData = new SFSObject();
            mapInfoData.PutUtfString("buildPoints", _mapInfo.buildPoints);
            mapInfoData.PutUtfString("movePaths", _mapInfo.movePaths);
            mapInfoData.PutUtfString("otherBuildings", _mapInfo.otherBuildings);
            mapInfoData.PutUtfString("backgrounds", _mapInfo.backgrounds);
            mapInfoData.PutUtfString("decorators", _mapInfo.decorators);
            mapInfoData.PutUtfString("pathCollider", _mapInfo.pathCollider);            
            Sender.send(new SendData(Command.ENTERED_GAME, mapInfoData));
        }

        protected int getDelayEnterGame()
        {
            return FileConfigger.delayEnterGame;
        }

        /// <summary>
        /// Order matters: the map must be loaded before initPlayers reads its values, and players
        /// must exist before playerEnteredGame serialises them.
        /// </summary>
        public void Start() {
            initMapInfo();
            initPlayers();
            playerEnteredGame();
        }

        protected virtual int getWaitTimeToPlay()
        {
            return 0;
        }

        public virtual void startBattle()
        {                    
            // Request handlers, gold mines and heroes all rely on _mapInfo and _players, which
            // Start fills before this runs.
            initRequestHandler();
            initEntities();
            initHeros();
            startGameLoop();
            scheduleTimeOutEndGame();
        }

        private void initHeros()
        {
            //init heroes            
            BaseSolider hero;
            List<BaseSolider> waitingHeroes = new List<BaseSolider>();
            // Heroes start on the path stored under key 1, and the two sides start from opposite
            // ends of it.
            Vector2[] pathStart = _mapInfo.paths[1];
            // Example: a 9-point path gives movePos 3, so player one starts at index 3 and the
            // other player at 9 - 3 - 1 = 5.
            int movePos = pathStart.Length/3;
            foreach (Player player in _players.Values)
            {                
                hero = player.createHero();
                if (hero != null)
                {
                    hero.setPosition(player.isPlayerOne() ? pathStart[movePos] : pathStart[pathStart.Length - movePos - 1]);
                    waitingHeroes.Add(hero);
                    addHeroEvents(hero);
                }
                // The spawn event is raised once per player, with an empty list when createHero
                // returned null.
                Event spawnHeroEvent = new Event(EventCommand.SPAWN_SOLIDERS);
                spawnHeroEvent.putParam(EventCommandKey.SOLIDERS, waitingHeroes);
                _eventSpawnSoliders.execute(spawnHeroEvent);
                // The same list is cleared after each dispatch, so the spawn handler has to use
                // its contents during execute rather than keep the reference.
                waitingHeroes.Clear();
            }
        }

        protected void addHeroEvents(BaseSolider hero)
        {
        }

        protected virtual void initPlayers()
        {
            //to be override
        }

        protected Player createPlayer(int playerId, int order, int hp, int coin, bool isAttack, int classType)
        {
            Player player = new Player(order, playerId);
            player.setPlayerClass(classType);
            player.setHp(hp);
            player.setCoin(coin);
            player.setAttackPlayer(isAttack);
            // Each player gets the shared handlers built in initEvents, so those must exist first.
            player.addEventHandler(EventCommand.SPAWN_SOLIDERS, _eventSpawnSoliders);
            player.addEventHandler(EventCommand.PLAYER_DIED, _eventPlayerDied);
            player.addEventHandler(EventCommand.BUILD_TOWER, _eventCreateTower);
            player.addEventHandler(EventCommand.REMOVE_TOWER, _eventRemoveTower);
            player.addEventHandler(EventCommand.ATTACK_CMD, _eventAttackCommand);
            player.addEventHandler(EventCommand.TOWER_CAMP, _eventTowerCamp);
            player.addEventHandler(EventCommand.LEVELUP_TOWER, _eventLevelUpTower);
            // Only non-attacking players get a USE_ITEM handler, and each such player gets its own
            // new instance.
            if (!player.isAttackPlayer())
            {
                player.addEventHandler(EventCommand.USE_ITEM, new EventUseItem(this));
            }
            return player;
        }        

        protected void initMapInfo()
        {
            _mapInfo = ShareData.mapInfo;
        }
        
        protected void addGoldMines(Player player, Vector2[] positions)
        {
            foreach(Vector2 position in positions) {
                // Each position gets one gold mine tower built by that player.
                player.buildTower(GoldMineTower.GOLDMINE_TYPE_ID, position);
            }
        }

        protected void initEntities()
        {
            // Gold mine positions are keyed by player order; when the map has any, every player's
            // order must be a key, or the dictionary lookup throws.
            Dictionary<int, Vector2[]> goldMines = _mapInfo.goldMines;
            if(goldMines != null)
            {
                foreach (KeyValuePair<int, Player> entry in _players)
                {
                    addGoldMines(entry.Value, goldMines[entry.Value.getOrder()]);
                }
            }
        }
        
        protected void startGameLoop()
        {
        }

        protected void scheduleTimeOutEndGame()
        {
        }      

		protected int getTimeEndGame()
		{		
			return 0;
		}
        
        public void addNewEntities()
        {            
            // Runs between game loop phases, outside any foreach over _entities, because adding to
            // a List while it is being enumerated throws.
            foreach (IEntity entity in _newEntities)
            {
                // An entity that is already live is skipped, so a duplicate add neither calls init
                // twice nor appears twice.
                if (!_entities.Contains(entity))
                {
                    entity.init();
                    _entities.Add(entity);                    
                }
            }
            _newEntities.Clear();
        }

        public void addEntity(IEntity entity)
        {
            (entity as BaseEntity).id = getEntityId();
            _newEntities.Add(entity);
            entity.setExtension(this);
        }

        public void removeDisableEntities()
        {            
            // Walks backwards so RemoveAt does not shift entries that have not been visited yet.
            for (int i = _removeEnties.Count - 1; i >= 0; i--)
            {
                BaseEntity entity = _removeEnties[i] as BaseEntity;
                // An entity enabled again since removeEntity stays live; only its pending removal
                // is dropped.
                if (entity.isEnable())
                {
                    //put it back as opject was added again
                    _removeEnties.RemoveAt(i);                    
                }
                else if (!entity.isDirty())
                {
                    _removeEnties.RemoveAt(i);                    
                    _entities.Remove(entity);                    
                }
            }
        }        

        public void removeEntity(IEntity entity)
        {
            // Disabling at once makes every game loop phase skip the entity; the list removal
            // waits for removeDisableEntities.
            entity.setEnable(false);
            _removeEnties.Add(entity);
        }

        public List<IEntity> getEntitiesIterator()
        {
            // Returns the live list, not a copy: callers must not add or remove while iterating
            // and should go through addEntity and removeEntity instead.
            return _entities;
        }

        public Dictionary<int, Player> getPlayersEntry()
        {
            return _players;
        }

        public bool isEndedGame()
        {
            // The match counts as ended as soon as a loser is recorded; from then on the game loop
            // runs the end flow.
            return _losePlayer != null;
        }
                
        public void endGameWithUser(User user)
        {
        }

        public virtual void endGame(Player playerDied)
        {
        }
        
        public virtual void runEndGameFlow()
        {
            // User results are computed and sent before users are moved to the lobby.
            calculateUserInfosEndGame();
            moveUsersToLobby();
        }

        protected virtual void calculateUserInfosEndGame() { 

        }

        private void moveUsersToLobby()
        {
        }

        public MapInfo getMapInfo()
        {
            return _mapInfo;
        }

        public Player getPlayer(int playerId)
        {
            // Dictionary indexer: an unknown id throws KeyNotFoundException.
            return _players[playerId];
        }

        public Player getOpponentPlayer(int myId)
        {
            // Returns the first player whose id differs from myId; with two players that is the
            // opponent, and it returns null when no other player exists.
            foreach(KeyValuePair<int, Player> entry in _players)
            {
                if(entry.Key != myId)
                {
                    return entry.Value;
                }
            }
            return null;
        }

        public List<BaseEntity> findOtherEntitiesInRange(float range, Vector2 position, int playerId)
        {
            return findOtherEntitiesInRange(range, position, playerId, false);
        }

        public List<BaseEntity> findOtherEntitiesInRange(float range, Vector2 position, int playerId, bool inclueInvisible)
        {
            List<BaseEntity> inRangeEntities = new List<BaseEntity>();
            BaseEntity entity;
            // Compares squared distances to avoid a square root; the bound is inclusive, e.g.
            // range 3 gives 9, so an entity at squared distance 9 is included.
            float rangeSqr = range * range;
            foreach (IEntity ienity in _entities)
            {
                entity = ienity as BaseEntity; 
                // Skips failed casts and entities that are disabled, on the caller's side, dead,
                // teleporting or under the tornado effect.
                if (entity != null && entity.isEnable() && entity.playerId != playerId && !entity.isDied() && !entity.haveAffect(Affecting.AFFECT_TELEPORTING) && !entity.haveAffect(Affecting.AFFECT_TORNADO) && entity.getPosition().sqrDistance(position) <= rangeSqr)
                {                    
                    if(inclueInvisible)
                    {
                        inRangeEntities.Add(entity);
                    }
                    else if(!entity.isInvisible())
                    {
                        inRangeEntities.Add(entity);
                    }
                }                
            }
            return inRangeEntities;
        }

        public List<BaseEntity> findOtherSoliderInRange(float range, Vector2 position, int playerId, bool inclueInvisible)
        {
            List<BaseEntity> entities = findOtherEntitiesInRange(range, position, playerId, inclueInvisible);
            List<BaseEntity> soliders = new List<BaseEntity>();
            foreach (BaseEntity ent in entities)
            {
                // Keeps only the soldiers from the range result, so all of its filters still
                // apply.
                if (ent as BaseSolider != null)
                {
                    soliders.Add(ent);
                }
            }
            return soliders; 
        }

        public List<BaseEntity> findOtherTowersInRange(float range, Vector2 position, int playerId)
        {
            List<BaseEntity> inRangeTowers = new List<BaseEntity>();
            BaseEntity entity;
            float rangeSqr = range * range;
            foreach (IEntity ienity in _entities)
            {
                entity = ienity as BaseEntity;
                // Unlike the general search, towers are not filtered for invisibility or the
                // teleport and tornado effects.
                if (entity != null && entity as BaseTower != null && entity.isEnable() && entity.playerId != playerId && !entity.isDied() && entity.getPosition().sqrDistance(position) <= rangeSqr)
                {
                    inRangeTowers.Add(entity);
                }
            }
            return inRangeTowers;
        }

        public void userReconnect(User user)
        {
        }

        public void destroy()
        {
        }
    }
}
