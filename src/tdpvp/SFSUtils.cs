using Sfs2X.Entities.Data;

namespace tdpvp
{
    /// <summary>
    /// Reads numbers from objects parsed out of JSON (skill, item and map attributes, client
    /// requests), where 2 arrives as an int and 0.5 as a double, whatever the field means. A missing
    /// key reads as 0.
    /// </summary>
    public class SFSUtils
    {
        public static int getInt(ISFSObject obj, string key)
        {
            return obj.ContainsKey(key) ? (int)obj.GetDouble(key) : 0;
        }

        public static float getFloat(ISFSObject obj, string key)
        {
            return obj.ContainsKey(key) ? (float)obj.GetDouble(key) : 0f;
        }
    }
}
