/*
 * Levels up a named skill on one of the player's towers, passing the client's tower id and skill
 * name to the player.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.handler.request
{
    public class LevelUpTowerSkillHandler : BaseClientRequestHandler
	{
        public LevelUpTowerSkillHandler(string eventName,BaseBattle extension):base(eventName,extension)
		{
		}

		public override void handleClientRequest (Player player, ISFSObject data)
		{
			int id = data.GetInt ("id");
            string name = data.GetUtfString("name");

            player.levelUpTowerSkill(id, name);
		}
	}
}
