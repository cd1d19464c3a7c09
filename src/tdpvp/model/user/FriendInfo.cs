/*
 * Friend entry for one user, turned into an SFSObject for the client. rank and tier are not sent,
 * and state goes out under the key friendState.
 */
using Sfs2X.Entities.Data;

namespace tdpvp.model.user
{
    public class FriendInfo
    {
        public int userId;
        public string username;
        public string thirdpartyId;
        public int level;
        public int rank;
        public int tier;
        public int elo;

        /// <summary>
        /// These are static int rather than const, so their values can be reassigned at run time.
        /// </summary>
        public static int STATE_REQUESTING = 1;
        public static int STATE_WAIT_FOR_ACCEPT = 2;

        public static int STATE_IN_RELATIONSHIP = 3;
        public int state;
        public int isSocial;

        public FriendInfo()
        {
        }

        public ISFSObject toSFSObject()
        {
            ISFSObject friendData = new SFSObject();

            friendData.PutInt("uId", userId);
            friendData.PutUtfString("name", username);
            friendData.PutUtfString("thirdPartyId", thirdpartyId);
            friendData.PutInt("level", level);
            friendData.PutInt("elo", elo);
            friendData.PutInt("friendState", state);
            // Stored as an int, so any nonzero value goes out as true.
            friendData.PutBool("isSocial", isSocial != 0);
            return friendData;
        }
    }
}
