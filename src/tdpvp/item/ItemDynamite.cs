/*
 * Battle item that reads a range and a damage amount from its attributes. It applies that damage
 * directly to every soldier the battle reports within range of the used position for the using
 * player.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.item {
	public class ItemDynamite : IBattleItem{
        public ItemDynamite() {

        }

        public void execute(ISFSObject attribute, Vector2 position, Player user, BaseBattle battle) {
            float range = SFSUtils.getFloat(attribute, "range");
            int dame = SFSUtils.getInt(attribute, "damage");

            List<BaseEntity> otherSoliders = battle.findOtherSoliderInRange(range, position, user.getPlayerId(), true);
            foreach (BaseEntity soliderEntity in otherSoliders) {
                soliderEntity.directDamage(dame);
            }
        }
    }
}
