/*
 * Internal event handler bound to a battle; its execute takes no action on the event it receives.
 */
namespace tdpvp.battle
{
    using Sfs2X.Entities;
    using tdpvp.entity;
    using tdpvp.util;
    using tdpvp.util.events;
    using Sfs2X.Entities.Data;

    public class EventHeroAddExp : BaseInternalEventHandler
    {
        public EventHeroAddExp(BaseBattle battle) : base(battle)
        {
        }

        public override void execute(Event eve)
        {
            //Nothing
        }                
    }
}
