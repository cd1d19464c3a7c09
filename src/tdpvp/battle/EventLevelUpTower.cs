/*
 * Sends the client a tower's full serialised state after a level-up event; an event without a
 * tower sends nothing.
 */
namespace tdpvp.battle
{
    using Sfs2X.Entities;
    using Sfs2X.Entities.Data;
    using tdpvp.entity;
    using tdpvp.entity.tower;
    using tdpvp.model;
    using tdpvp.util;
    using tdpvp.util.events;

    public class EventLevelUpTower : BaseInternalEventHandler
    {
        public EventLevelUpTower(BaseBattle battle) : base(battle)
        {
        }

        public override void execute(Event eve)
        {
            BaseTower tower = (BaseTower)eve.getParams(EventCommandKey.TOWER);            
            if (tower == null)
            {
                return;
            }            
            Sender.send(new SendData(Command.LEVELUP_TOWER, tower.toSFSObject()));
        }        
    }
}
