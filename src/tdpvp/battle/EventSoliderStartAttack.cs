/*
 * Sends a SOLDIER_ATK message carrying the attacking soldier's id.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.battle
{
    public class EventSoliderStartAttack: BaseInternalEventHandler
    {
        /// <summary>
        /// One SendData lives as long as the handler; each execute overwrites its "id" entry and
        /// sends the same object again.
        /// </summary>
        SendData sendData = new SendData(Command.SOLDIER_ATK);     

        public EventSoliderStartAttack(BaseBattle battle)
            : base(battle)
        { 
        
        }

        public override void execute(Event eve)
        {
            BaseSolider soldier = (BaseSolider)eve.target;

            sendData.PutInt("id", soldier.id);

            Sender.send(sendData);
        }
    }
}
