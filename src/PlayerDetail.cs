/// <summary>
/// Player values shared with the server.
/// </summary>
public class PlayerDetail
{
    /// <summary>
    /// The player's class (ShareData.MyClass).
    /// </summary>
    public enum Nation
    {
        VIKING = 1,
        CHARCOA = 2
    }
}
