/*
 * Drives a battle one Unity frame at a time. While the match runs, it first applies staged
 * removals and additions. It then walks the entity list in fixed phases (effects, skill start,
 * bullets, movement, attack, general loop, skill end), and each phase skips disabled entities and
 * uses the same frame delta. Changes and soldier positions are sent about every 0.2 seconds, and
 * only when there is something to send. Once the battle reports an end, each frame sends a final
 * update and runs the battle's end flow.
 */
namespace tdpvp.battle
{
    using Sfs2X.Entities.Data;
    using System.Collections.Generic;
    using tdpvp;
    using tdpvp.entity;
    using tdpvp.util;
    using UnityEngine;

    public class BattleGameloop
    {
        /// <summary>
        /// Seconds since the last broadcast; reset to 0 at each broadcast.
        /// </summary>
        private float timeCount;
        private float _delta;        
        private BaseBattle _extension;                


        public BattleGameloop(BaseBattle extension)
        {
            _extension = extension;
        }
        private static float MILLISECOND = 1000f;

	    public void run() {

            // Captured once so every phase of this frame uses the same delta.
            _delta = Time.deltaTime;
            if (_extension.isEndedGame())
            {
                // Sends pending changes before the end flow so the client gets the final state.
                broadcast();
                _extension.runEndGameFlow();
            } else
            {
                // Removals and additions happen here, before any phase iterates the entity list,
                // so the phases never see the list change mid-loop.
                _extension.removeDisableEntities();
                _extension.addNewEntities();
                affectEntities();
                startSkillsEntities();
                bulletsEntities();
                moveEntities();
                attackEntities();
                gameLoopEntities();
                endSkillsEntities();                
                timeCount += Time.deltaTime;
                // Example: at 60 frames per second each frame adds about 0.0167, so a broadcast
                // goes out every 12 frames; any time over 0.2 is dropped by the reset.
                if (timeCount >= 0.2f)
                {                    
                    broadcast();
                    timeCount = 0;
                }
            }            
        }

        private void broadcast()
        {
            broadcastChangeData();
            broadcastPosition();
        }

        private void broadcastChangeData()
        {
            ISFSObject data = new SFSObject();
            BaseEntity entity;
            //soliders
            ISFSArray objectSoliders = new SFSArray();
            ISFSObject object2Send;
            foreach (IEntity ienity in _extension.getEntitiesIterator())
            {
                // Rule: every live entity must be a BaseEntity, since the result of this cast is
                // used directly.
                entity = ienity as BaseEntity;
                if (entity.isDirty())
                {
                    object2Send = entity.fetchDirtyData();
                    // An entity that reports dirty but returns no data is left out.
                    if (object2Send != null)
                        objectSoliders.AddSFSObject(object2Send);
                }
            }
            data.PutSFSArray("soldiers", objectSoliders);

            //players
            ISFSArray objectPlayers = new SFSArray();
            foreach (KeyValuePair<int, Player> entry in _extension.getPlayersEntry())
            {
                if (entry.Value.isDirty())
                {
                    objectPlayers.AddSFSObject(entry.Value.fetchDirtyData());
                }
            }
            data.PutSFSArray("players", objectPlayers);

            // No message is sent when nothing changed.
            if (objectSoliders.Count > 0 || objectPlayers.Count > 0)
            {
                Sender.send(new SendData(Command.UPDATE_DATA,data));                
            }
        }

        private void broadcastPosition()
        {
            ISFSObject data = new SFSObject();
            //soliders
            ISFSArray objectSoliders = new SFSArray();
            ISFSObject object2Send;
            foreach (IEntity ienity in _extension.getEntitiesIterator())
            {                
                // Only enabled soldiers send movement, so towers and other entities never appear
                // in UPDATE_POS.
                if (ienity.isEnable() && ienity is BaseSolider)
                {
                    object2Send = ((BaseSolider)ienity).fetchMoveData();
                    if (object2Send != null)
                        objectSoliders.AddSFSObject(object2Send);                    
                }
            }
            data.PutSFSArray("soldiers", objectSoliders);

            if (objectSoliders.Count > 0)
            {
                Sender.send(new SendData(Command.UPDATE_POS, data));
            }
        }        

        private void affectEntities()
        {
            foreach (IEntity ienity in _extension.getEntitiesIterator())
            {
                if (ienity.isEnable())
                    ienity.affectUpdate(_delta);
            }
        }

        private void bulletsEntities()
        {
            foreach (IEntity ienity in _extension.getEntitiesIterator())
            {
                if(ienity.isEnable())
                    ienity.bulletsUpdate(_delta);
            }
        }                

        private void gameLoopEntities()
        {
            foreach (IEntity ienity in _extension.getEntitiesIterator())
            {
                if(ienity.isEnable())
                    ienity.gameLoop(_delta);
            }
        }

        private void moveEntities()
        {
            foreach (IEntity ienity in _extension.getEntitiesIterator())
            {
                if (ienity.isEnable())
                    ienity.move(_delta);
            }
        }       

        private void startSkillsEntities()
        {                        
            foreach (IEntity ienity in _extension.getEntitiesIterator())
            {
                if (ienity.isEnable())
                    ienity.startSkills(_delta);
            }
        }

        private void attackEntities()
        {
            foreach (IEntity ienity in _extension.getEntitiesIterator())
            {
                if (ienity.isEnable())
                    ienity.attack(_delta);
            }
        }

        private void endSkillsEntities()
        {
            foreach (IEntity ienity in _extension.getEntitiesIterator())
            {
                if (ienity.isEnable())
                    ienity.endSkills(_delta);
            }
        }
    }
}
