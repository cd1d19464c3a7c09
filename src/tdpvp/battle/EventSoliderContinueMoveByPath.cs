/*
 * When a soldier resumes its path, its full toSFSObject state is sent unchanged as the
 * SOLIDER_CONTINUE_MOVE payload, with no fields added or filtered here.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.battle
{
    public class EventSoliderContinueMoveByPath: BaseInternalEventHandler
    {
        public EventSoliderContinueMoveByPath(BaseBattle battle)
            : base(battle)
        { 

        }

        public override void execute(Event eve)
        {
            BaseSolider solider = (BaseSolider)eve.target;
            ISFSObject data = solider.toSFSObject();

            Sender.send(new SendData(Command.SOLIDER_CONTINUE_MOVE, data));
        }
    }
}
