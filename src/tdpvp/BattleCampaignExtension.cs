/*
 * Runs a single-player campaign match: one local player defends against an NPC player that owns
 * the enemy waves. The game starts after the first entry, the client is sent the map when it
 * reports ready, and once the battle starts the NPC launches its first wave. On a player's death,
 * or an end with no dead player given, a loser is recorded unless one is already set. Results with
 * a star rating go to the client, and the component then disables itself.
 */
namespace tdpvp
{
    using Sfs2X.Entities.Data;
    using tdpvp.battle;
    using tdpvp.entity;
    using tdpvp.model.user;
    using tdpvp.util;
    using tdpvp.util.events;
    using TowerDefence.Network;
    using TowerDefense.Data;
    using UnityEngine;
    using UserInfo = TowerDefense.Data.UserInfo;
    using UserMapInfo = tdpvp.model.user.UserMapInfo;

    public class BattleCampaignExtension : BaseBattle
    {
        
        public BattleCampaignExtension() 
        {
        }

        public override void startBattle()
        {
            base.startBattle();
            // The NPC is registered under NPC.NPC_PLAYER_ID in initNPCPlayer, so this lookup and
            // cast hold once initPlayers has run.
            NPC npc = ((NPC)_players[NPC.NPC_PLAYER_ID]);
            npc.newWave();
        }


        protected override void initPlayers()
        {
            // The NPC is created first; the local player gets order 1 and the map's hp and coin,
            // and as a non-attacking player it also gets a USE_ITEM handler from createPlayer.
            initNPCPlayer();
            Player player = createPlayer(NetworkConnector.MyPlayerId, 1, _mapInfo.hp, _mapInfo.coin, false, ShareData.MyClass);
            player._userInfo = ShareData.MyUserInfo;
            player.setHeroId(ShareData.HeroId);           
            _players.Add(NetworkConnector.MyPlayerId, player);
        }
        
        private void initNPCPlayer()
        {
            EnemyWavesEntity enemyWavesEntity = new EnemyWavesEntity();
            enemyWavesEntity.id = getEntityId();
            // The waves entity is staged through addEntity and joins the live list on the first
            // game loop tick.
            addEntity(enemyWavesEntity);            
            NPC player = new NPC(NPC.NPC_PLAYER_ID, 0, _mapInfo.enemyWaves, enemyWavesEntity);
            player.setAttackPlayer(true);
            // The NPC only gets spawn, death, attack command and new wave handlers; no tower
            // handlers are registered for it.
            player.addEventHandler(EventCommand.SPAWN_SOLIDERS, _eventSpawnSoliders);
            player.addEventHandler(EventCommand.PLAYER_DIED, _eventPlayerDied);
            player.addEventHandler(EventCommand.ATTACK_CMD, _eventAttackCommand);
            player.addEventHandler(EventCommand.NEW_WAVE, new EventNewWave(this));
            _players.Add(player.getPlayerId(), player);
            // Tagging the waves entity with the NPC id makes range searches treat it as belonging
            // to the NPC.
            enemyWavesEntity.playerId = player.getPlayerId();            
        }

        protected override bool canStartGame()
        {
            // Only the local player enters, so a single entry starts the game.
            return _playerEnteredGame == 1;
        }
        
        public override void playerReady(int playerId)
        {
            // The map is sent when the player reports ready, whatever id is passed.
            enterGame();
        }
        
        public override void endGame(Player playerDied)
        {
            // Only the first call records a loser; later calls keep it.
            if(_losePlayer == null) {
                // With no dead player given, the loser is the non-NPC player found in the
                // dictionary.
                if(playerDied == null)
                {
                    foreach(Player player in _players.Values)
                    {
                        if(!(player is NPC))
                        {
                            _losePlayer = player;
                        }
                    }
                } else
                {
                    _losePlayer = playerDied;
                }                           
            }
            base.endGame(playerDied);
        }

        protected override void calculateUserInfosEndGame()
        {                        
            ISFSObject endData = new SFSObject();
            int star = 0;
            foreach (Player player in _players.Values)
            {
                if(player is NPC)
                {
                    continue;
                }

                ISFSObject p = new SFSObject();
                // Results are keyed by player id as a string; NPC players are skipped.
                endData.PutSFSObject(player.getPlayerId().ToString(), p);
                // Only players who did not lose get stars, hp and base hp. Example with map hp 20:
                // hp 17 or more gives 3 stars, 14 to 16 gives 2, anything lower gives 1.
                if(player != _losePlayer)
                {
                    //Custome star calculate formula
                    star = player.getHp() >= _mapInfo.hp - 3 ? 3 : player.getHp() >= _mapInfo.hp - 6 ? 2 : 1;
                    p.PutInt("battleStar", star);
                    p.PutInt("hp", player.getHp());
                    p.PutInt("baseHp", _mapInfo.hp);
                    
                    updateUserPlayedMap(star, player);

                    unlockMinion(player.getUserInfo(), p);
                }
                
                // Every non-NPC player, loser or not, gets the isLose flag.
                p.PutBool("isLose", player == _losePlayer);
            }
            Sender.send(new SendData(Command.END_GAME, endData));
        }

        private void unlockMinion(UserInfo userInfo, ISFSObject response)
        {
        }

        private void updateUserPlayedMap(int star, Player player)
        {
        }

        private UserMapInfo createUserMapInfo(int userId, int star)
        {
            // Copies the current map's id, chapter and level together with the given user id and
            // star count.
            UserMapInfo rs = new UserMapInfo();
            ISFSObject rsObj = new SFSObject();
            rs.userMapId = SFSUtils.getInt(rsObj, "userMapId");
            rs.userId = userId;
            rs.mapId = _mapInfo.mapId;
            rs.mapChapter = _mapInfo.mapChapter;
            rs.mapLevel = _mapInfo.mapLevel;
            rs.stars = star;           
            return rs;
        }        

        public override void runEndGameFlow()
        {
            base.runEndGameFlow();
            // Disabling the component stops Unity from calling Update, so the game loop does not
            // run the end flow again on the next frame.
            gameObject.GetComponent<BaseBattle>().enabled = false;            
        }
    }
}
