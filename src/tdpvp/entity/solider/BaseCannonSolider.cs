/*
 * Cannon soldier class that adds nothing to BaseSolider.
 */
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.entity.solider
{
    public class BaseCannonSolider : BaseSolider
    {
    }
}
