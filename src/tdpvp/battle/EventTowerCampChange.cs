/*
 * Reports a tower's new camp point: the tower comes in the TOWER parameter, and its id and camp
 * coordinates are sent as a TOWER_CAMP message.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.battle
{
    public class EventTowerCampChange: BaseInternalEventHandler
    {
        public EventTowerCampChange(BaseBattle battle)
            : base(battle)
        { 
        
        }

        public override void execute(Event eve)
        {
            // The event target is cast to Player and must be one, or execute throws before
            // anything is sent.
            Player player = (Player)eve.target;
            BaseTower tower = (BaseTower)eve.getParams(EventCommandKey.TOWER);
            ISFSObject data = new SFSObject();
            data.PutInt("id", tower.id);
            data.PutFloat("campx", tower.getCampPoint().x);
            data.PutFloat("campy", tower.getCampPoint().y);

            Sender.send(new SendData(Command.TOWER_CAMP, data));
        }
    }
}
