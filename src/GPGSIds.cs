/// <summary>
/// Holds the game's achievement identifiers as constant strings, so callers refer to each
/// achievement through a named field rather than a literal.
/// </summary>
public static class GPGSIds
{

#pragma warning disable 1591
	public const string achievement_achievement_5 = "ACHIEVEMENT_ID_5";
	public const string achievement_achievement_1 = "ACHIEVEMENT_ID_1";
	public const string achievement_achievement_2 = "ACHIEVEMENT_ID_2";
	public const string achievement_achievement_3 = "ACHIEVEMENT_ID_3";
	public const string achievement_achievement_4 = "ACHIEVEMENT_ID_4";
#pragma warning restore 1591
}
