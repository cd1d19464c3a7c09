/*
 * Holds a user's soul count for one hero classification; toSFSObject sends only heroClassify and
 * amount, leaving the soul and user ids out.
 */
using Sfs2X.Entities.Data;

namespace tdpvp.model.user
{
    public class HeroSoulInfo
    {
        public int heroSoulId;
        public int userId;
        public int heroClassify;
        public int amount;

        public HeroSoulInfo()
        {
        }

        public ISFSObject toSFSObject()
        {
            ISFSObject heroSoulData = new SFSObject();
            heroSoulData.PutInt("heroClassify", heroClassify);
            heroSoulData.PutInt("amount", amount);
            return heroSoulData;
        }
    }
}
