/*
 * Runs an item in a BaseBattle for a Player at a Vector2 position, with its settings passed in an
 * ISFSObject.
 */
using tdpvp.util;
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.item
{
    public interface IBattleItem
    {
        void execute(ISFSObject attribute, Vector2 position, Player user, BaseBattle battle);
    }
}
