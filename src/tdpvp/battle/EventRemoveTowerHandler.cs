/*
 * Tells the client that a tower was removed by sending only its id; an event without a tower sends
 * nothing.
 */
namespace tdpvp.battle
{
    using Sfs2X.Entities;
    using Sfs2X.Entities.Data;
    using tdpvp.entity;
    using tdpvp.util;
    using tdpvp.util.events;

    public class EventRemoveTowerHandler : BaseInternalEventHandler
    {
        public EventRemoveTowerHandler(BaseBattle battle) : base(battle)
        {
        }

        public override void execute(Event eve)
        {
            BaseTower tower = (BaseTower)eve.getParams(EventCommandKey.TOWER);
            if (tower != null)
            {
                SendData sendData = new SendData(Command.REMOVE_TOWER);
                // The client identifies the tower by the id assigned in addEntity.
                sendData.PutInt("id", tower.id);
                Sender.send(sendData);
            }
        }
    }
}
