/*
 * Mage soldier class that adds nothing to BaseSolider.
 */
using tdpvp.util;

namespace tdpvp.entity.solider
{
    public class BaseMageSolider : BaseSolider
    {

    }
}
