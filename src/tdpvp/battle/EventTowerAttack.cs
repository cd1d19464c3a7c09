/*
 * Turns a tower's attack into a TOWER_ATTACK message with the same fields as a soldier skill
 * message: tower id, target id, position, duration and activated skills.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.battle
{
    public class EventTowerAttack: BaseInternalEventHandler
    {
        public EventTowerAttack(BaseBattle battle)
            : base(battle)
        { 
        
        }

        public override void execute(Event eve)
        {
            ISFSObject data = new SFSObject();
            data.PutInt("id", ((BaseEntity)eve.target).id);
            // The target id is read from the SOLIDERS parameter, which must hold a boxed int for
            // this cast.
            data.PutInt("targetId", (int)eve.getParams(EventCommandKey.SOLIDERS));
            data.PutFloat("x", ((Vector2)eve.getParams(EventCommandKey.POSITION)).x);
            data.PutFloat("y", ((Vector2)eve.getParams(EventCommandKey.POSITION)).y);
            data.PutFloat("duration", (float)eve.getParams(EventCommandKey.DURATION));
            data.PutSFSArray("skillsActived", (SFSArray)eve.getParams(EventCommandKey.SKILLS));
            
            Sender.send(new SendData(Command.TOWER_ATTACK, data));
        }
    }
}
