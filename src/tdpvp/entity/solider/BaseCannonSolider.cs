using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.entity.solider
{
    /// <summary>
    /// Behaviour comes from BaseSoldier.
    /// </summary>
    public class BaseCannonSolider : BaseSoldier
    {
    }
}
