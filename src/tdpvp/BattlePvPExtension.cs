/*
 * Two-player battle that keeps every default of BaseBattle, including starting once two players
 * have entered.
 */
namespace tdpvp
{
    using Sfs2X.Entities.Data;
    using tdpvp.entity;
    using tdpvp.entity.tower;
    using tdpvp.model.user;
    using tdpvp.util;

    public class BattlePvPExtension : BaseBattle
    {
        public BattlePvPExtension() 
        {
        }
    }
}
