/*
 * Forwards a player's death to the battle's endGame, passing the event target, which must be the
 * Player who died.
 */
namespace tdpvp.battle
{
    using Sfs2X.Entities;
    using tdpvp.entity;
    using tdpvp.util.events;

    public class EventPlayerDied : BaseInternalEventHandler
    {
        public EventPlayerDied(BaseBattle battle) : base(battle)
        {
        }

        public override void execute(Event eve)
        {
            Player player = (Player)eve.target;
            _battleExtesion.endGame(player);
        }
    }
}
