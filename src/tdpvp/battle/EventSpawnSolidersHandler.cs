/*
 * Registers newly spawned soldiers with the battle and announces them. Each entity in the SOLIDERS
 * list is added to the battle, given the six per-soldier handlers built once in the constructor,
 * and serialized into one SPAWN_SOLIDERS array tagged with the owner id. If that owner has
 * auto-attack on, an attack is issued after the message is sent.
 */
using Sfs2X.Entities.Data;
using System.Collections;
using System.Collections.Generic;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.battle
{
    public class EventSpawnSolidersHandler: BaseInternalEventHandler
    {
        /// <summary>
        /// Each handler below is built once here, and the same instance is attached to every
        /// soldier this handler spawns.
        /// </summary>
        private BaseInternalEventHandler _eveSoliderDie;
        private BaseInternalEventHandler _eveSoliderActiveSkills;
        private BaseInternalEventHandler _eveMoveEnd;
        private BaseInternalEventHandler _eveSoliderContinueMove;
        private BaseInternalEventHandler _eveMoveToAttackTarget;
        private BaseInternalEventHandler _eveSoliderAttack;

        public EventSpawnSolidersHandler(BaseBattle battle)
            : base(battle)
        {
            _eveSoliderDie = new EventSoliderDie(battle);
            _eveSoliderActiveSkills = new EventSoliderActiveSkills(battle);
            _eveMoveEnd = new EventSoliderMoveEnd(battle);
            _eveSoliderContinueMove = new EventSoliderContinueMoveByPath(battle);
            _eveMoveToAttackTarget = new EventSoliderMoveToAttackPosition(battle);
            _eveSoliderAttack = new EventSoliderStartAttack(battle);

        }

        public override void execute(Event eve)
        { 
            IList soliders = eve.getParams(EventCommandKey.SOLIDERS) as IList;
            // A null list, a value that is not an IList, or an empty list ends the call without a
            // message.
            if (soliders == null || soliders.Count == 0)
            {
                return;
            }

            ISFSArray listSoliders = new SFSArray();
            BaseEntity soliderEntity;            
            foreach(object item in soliders)
            {                
                soliderEntity = item as BaseEntity;

                // Items that are not a BaseEntity get no handlers and are left out of the array.
                if (soliderEntity == null)
                {
                    continue;
                }

                _battleExtesion.addEntity(soliderEntity);
                soliderEntity.addEventHandler(EventCommand.MOVETO_ATTACK_TARGET, _eveMoveToAttackTarget);
                soliderEntity.addEventHandler(EventCommand.SOLIDER_CONTINUE_MOVE, _eveSoliderContinueMove);
                soliderEntity.addEventHandler(EventCommand.SOLIDER_MOVE_END, _eveMoveEnd);                
                soliderEntity.addEventHandler(EventCommand.ON_DIE, _eveSoliderDie);          
                soliderEntity.addEventHandler(EventCommand.SOLDIER_SKILLS, _eveSoliderActiveSkills);      
                soliderEntity.addEventHandler(EventCommand.SOLDIER_ATK, _eveSoliderAttack);
                
                listSoliders.AddSFSObject(soliderEntity.toSFSObject());
            }


            // Only the first element's playerId picks the owner, and that element must be a
            // BaseEntity for this cast. Soldiers of other players in the same list would be
            // reported under this owner.
            Player owner = _battleExtesion.getPlayer(((BaseEntity)soliders[0]).playerId);
            response(owner.getPlayerId(), listSoliders);

            // attack() runs only after the spawn message has gone out.
            if (owner.isAutoAttackCommand())
            {
                owner.attack();
            }
        }

        private void response(int ownerId, ISFSArray soliders)
        {
            SendData data = new SendData(Command.SPAWN_SOLIDERS);
            data.PutInt("ownerId", ownerId);
            data.PutSFSArray("soldiers", soliders);
            Sender.send(data);
        }
    }
}
