/*
 * Turns a soldier's skill activation into a SOLDIER_ACTIVE_SKILLS message: the soldier id, target
 * id, position, duration and activated skills are copied from the event into one SFS object and
 * sent.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.battle
{
    public class EventSoliderActiveSkills: BaseInternalEventHandler
    {
        public EventSoliderActiveSkills(BaseBattle battle)
            : base(battle)
        {
        }

        public override void execute(Event eve)
        {
            BaseSolider solider = (BaseSolider)eve.target;

            ISFSObject data = new SFSObject();
            data.PutInt("id", solider.id);
            data.PutInt("targetId", (int)eve.getParams(EventCommandKey.TARGET));
            // POSITION must hold a Vector2, or these casts throw; it is unboxed twice, once for x
            // and once for y.
            data.PutFloat("x", ((Vector2)eve.getParams(EventCommandKey.POSITION)).x);
            data.PutFloat("y", ((Vector2)eve.getParams(EventCommandKey.POSITION)).y);
            data.PutFloat("duration", (float)eve.getParams(EventCommandKey.DURATION));
            data.PutSFSArray("skillsActived", (SFSArray)eve.getParams(EventCommandKey.SKILLS));

            Sender.send(new SendData(Command.SOLDIER_ACTIVE_SKILLS, data));
        }
    }
}
