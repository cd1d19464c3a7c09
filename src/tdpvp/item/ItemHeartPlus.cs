/*
 * Battle item that raises the using player's hp by the integer read under the hp attribute key.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.item {
	public class ItemHeartPlus : IBattleItem{
        public ItemHeartPlus() {

        }

        public void execute(ISFSObject attribute, Vector2 position, Player user, BaseBattle battle) {
            int goldPlus = SFSUtils.getInt(attribute, "hp");
            user.setHp( user.getHp() + goldPlus);
        }
    }
}
