/*
 * Battle item that reads a range from its attributes. Every soldier the battle finds within that
 * range of the used position, for the using player, dies instantly.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.item {
	public class ItemWineGround : IBattleItem{
        public ItemWineGround() {

        }

        public void execute(ISFSObject attribute, Vector2 position, Player user, BaseBattle battle) {
            float range = SFSUtils.getFloat(attribute, "range");
            List<BaseEntity> otherSoliders = battle.findOtherSoliderInRange(range, position, user.getPlayerId(), true);
            foreach (BaseEntity soliderEntity in otherSoliders) {
                soliderEntity.dieInstant();
            }
        }
    }
}
