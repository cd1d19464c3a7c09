/*
 * Holds when a user last opened a free hero pack and how many were opened in the day; toSFSObject
 * returns an object with no entries.
 */
using Sfs2X.Entities.Data;

namespace tdpvp.model.user
{
    public class FreeItemInfo
    {
        public int userId;
        public long lastTimeOpenFreeHeroPack;
        public int freeHeroPackOpenedInDay;

        public FreeItemInfo()
        {
        }

        //CLIENT SIDE
        public ISFSObject toSFSObject()
        {
            ISFSObject freeItemData = new SFSObject();
            return freeItemData;
        }
    }
}
