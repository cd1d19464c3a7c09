/*
 * Progress on one campaign map: its chapter, level and stars earned. It is read from an SFSObject,
 * or built directly by UserInfo when a new level is finished.
 */
using TowerDefence.Network;
using Sfs2X.Entities.Data;
using TowerDefence.Interface;

namespace TowerDefense.Data
{
    public class UserMapInfo: BaseData
    {
        public int mapChapter;
        public int mapLevel;
        public int stars;

        public UserMapInfo()
        {
        }

        public UserMapInfo(ISFSObject objData)
            : base(objData)
        {
        }

        public override void FromSFFObject(ISFSObject obj)
        {
            mapChapter = obj.GetInt(ParamId.mapChapter);
            mapLevel = obj.GetInt(ParamId.mapLevel);
            // Stars are read under the campaignStars key, the same key UserInfo uses for its star
            // total.
            stars = obj.GetInt(ParamId.campaignStars);
        }
    }
}
