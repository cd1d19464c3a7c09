/*
 * Level-to-experience helper.
 */
using Sfs2X.Entities.Data;
using tdpvp.manager.quest;

namespace tdpvp.util
{
    public class Util
    {
        public Util()
        {
        }
        public static int calculateRequireExp(int currentLevel)
        {
            //copy from GameConstantManager
            currentLevel++; //update to zero-based
            // Uses 2n(n+1) - 4 with n = level + 1: level 0 needs 0, level 1 needs 8, and level 2
            // needs 20.
            return 2 * currentLevel * (currentLevel + 1) - 4;
        }
    }
}
