/*
 * Tells clients a soldier is moving to its attack target, sending a MOVETO_ATTACK_TARGET message
 * with the soldier id and the target id.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.battle
{
    public class EventSoliderMoveToAttackPosition: BaseInternalEventHandler
    {
        public EventSoliderMoveToAttackPosition(BaseBattle battle)
            : base(battle)
        { 
        
        }

        public override void execute(Event eve)
        {
            BaseSolider solider = (BaseSolider)eve.target;
            // If the target was cleared before this event ran, there is no target id to report, so
            // nothing is sent.
            if (solider.getAttackTarget() == null)
            {
                return;
            }
            
            ISFSObject data = new SFSObject();
            data.PutInt("id", solider.id);
            data.PutInt("targetId", solider.getAttackTarget().id);

            Sender.send(new SendData(Command.MOVETO_ATTACK_TARGET, data));
        }
    }
}
