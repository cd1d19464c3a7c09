/*
 * Plain data holder for a user's name, server address, rank and gems.
 */
using System;

namespace tdpvp.clustering {
    public class UserInfoNode {
        public String username;
        public string serverAddress;
        public int rank;
        public int gems;
    }
}
