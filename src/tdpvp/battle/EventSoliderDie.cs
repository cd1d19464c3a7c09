/*
 * Settles a soldier's death. The soldier is marked dirty and removed from the battle, its coin
 * value goes to the opposing player, and its owner is told of the loss, but only if the soldier
 * reports itself dead.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.battle
{
    public class EventSoliderDie: BaseInternalEventHandler
    {
        public EventSoliderDie(BaseBattle battle)
            : base(battle)
        { 
        
        }

        public override void execute(Event eve)
        {
            BaseSolider solider = (BaseSolider)eve.target;
            if (solider.isDied())
            {
                solider.setDirty();
                _battleExtesion.removeEntity(solider);

                Player opponent = _battleExtesion.getOpponentPlayer(solider.playerId);
                // With no opponent, the coin reward is skipped, but the owner is still notified
                // below.
                if (opponent != null)
                {
                    opponent.setCoin(opponent.getCoin() + solider.getCoin());
                }

                _battleExtesion.getPlayer(solider.playerId).soliderDied(solider);
            }
        }
    }
}
