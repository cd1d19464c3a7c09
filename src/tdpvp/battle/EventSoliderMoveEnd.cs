/*
 * Runs when a soldier reaches the end of its path: the opposing player loses hit points equal to
 * the soldier's live value, then the soldier is detached from its tower and disabled with zero hp.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.entity.solider;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.battle
{
    public class EventSoliderMoveEnd: BaseInternalEventHandler
    {
        public EventSoliderMoveEnd(BaseBattle battle)
            : base(battle)
        { 
        
        }

        public override void execute(Event eve)
        {
            // The soldier comes from the SOLIDERS parameter, not from the event target.
            BaseSolider solider = (BaseSolider)eve.getParams(EventCommandKey.SOLIDERS);
            Player opponent = _battleExtesion.getOpponentPlayer(solider.playerId);
            if (opponent == null)
            {
                // Without an opponent the soldier is left as it is, still enabled.
                return;
            }

            // No floor is applied; for example, opponent hp 3 and live 5 gives -2, which is passed
            // to setHp as is.
            int hp = opponent.getHp() - solider.getLive();
            opponent.setHp(hp);

            if (solider is BaseEnemySolider)
            {
                ((BaseEnemySolider)solider).enemyMoveEnd();
            }

            if (solider.getTower() != null)
            {
                solider.getTower().soliderDied(solider);
            }
            solider.setHp(0);
            solider.setEnable(false);
        }
    }
}
