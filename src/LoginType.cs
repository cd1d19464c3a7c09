/// <summary>
/// How the player logs in: the loginType the web API takes and GameProgress keeps.
/// </summary>
public enum LoginType
{
    Device = 1,
    Facebook = 2,
    /// <summary>The name the profile dialog uses for Facebook.</summary>
    FACEBOOK = Facebook,
    Google = 3
}
