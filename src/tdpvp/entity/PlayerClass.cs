namespace tdpvp.entity
{
    /// <summary>
    /// Class of a battle's player beside the classes of ClassTypeManager (1 and 2, as the
    /// campaign chapters): the NPC that sends the waves has none of those.
    /// </summary>
    public class PlayerClass
    {
        public static int MONSTER = 0;
    }
}
