/*
 * Battle item that freezes every soldier the battle finds for the using player, for the duration
 * read from its attributes. Because the range is float.MaxValue, distance from the position
 * excludes no one.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.item {
	public class ItemFrozenStaff : IBattleItem{
        public ItemFrozenStaff() {

        }

        public void execute(ISFSObject attribute, Vector2 position, Player user, BaseBattle battle) {
            float duration = SFSUtils.getFloat(attribute, "duration");
            List<BaseEntity> otherSoliders = battle.findOtherSoliderInRange(float.MaxValue, position, user.getPlayerId(), true);
            foreach (BaseEntity soliderEntity in otherSoliders) {
                soliderEntity.frozen( duration );
            }
        }
    }
}
