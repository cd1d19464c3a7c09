/// <summary>
/// Login values of the web API.
/// </summary>
public class WebAPILogin
{
    /// <summary>
    /// The social account linked to a user (thirdpartyType, linkType); the numbers of LoginType.
    /// </summary>
    public enum SystemType
    {
        FACEBOOK = (int)LoginType.Facebook
    }
}
