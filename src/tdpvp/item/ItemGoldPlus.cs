/*
 * Battle item that adds the integer under the gold attribute key to the using player's coins; a
 * negative value subtracts coins.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.item {
	public class ItemGoldPlus : IBattleItem{
        public ItemGoldPlus() {

        }

        public void execute(ISFSObject attribute, Vector2 position, Player user, BaseBattle battle) {
            int goldPlus = SFSUtils.getInt(attribute, "gold");
            user.setCoin( user.getCoin()+ goldPlus);
        }
    }
}
