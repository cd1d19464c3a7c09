/*
 * Campaign progress for one map of one user; only chapter, level and stars are sent, not the ids.
 */
using Sfs2X.Entities.Data;

namespace tdpvp.model.user
{
    public class UserMapInfo
    {
        public int userMapId;
        public int userId;
        public int mapId;
        public int mapChapter;
        public int mapLevel;
        public int stars;

        public UserMapInfo()
        {
        }

        //CLIENT SIDE
        public ISFSObject toSFSObject()
        {
            ISFSObject mapInfoData = new SFSObject();
            mapInfoData.PutInt("mapChapter", mapChapter);
            mapInfoData.PutInt("mapLevel", mapLevel);
            // The key differs from the field name: stars goes out as campaignStars.
            mapInfoData.PutInt("campaignStars", stars);
            return mapInfoData;
        }
    }
}
