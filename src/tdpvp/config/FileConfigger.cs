namespace tdpvp.config
{
    /// <summary>
    /// Battle settings that the match server reads from its config file.
    /// </summary>
    public class FileConfigger
    {
        /// <summary>
        /// Wait before the players enter the game, in milliseconds; the battle in the client has
        /// no other player to wait for.
        /// </summary>
        public static int delayEnterGame = 0;
    }
}
