/// <summary>
/// Holds six string constants, each its own name in Pascal case; being const, callers compile in
/// their values.
/// </summary>
public class ConstSceneName
{
    public const string CAMPAIGN = "Campaign";
    public const string LOGIN    = "Login";
    public const string MAIN     = "Main";
    public const string MAP      = "Map";
    public const string PREPVP   = "PrePvp";
    public const string RANKING  = "Ranking";
}
