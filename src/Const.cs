/// <summary>
/// Fixed values the scripts share: asset name parts, game modes, tower types, tutorial names and
/// the caps of the stat bars.
/// </summary>
public static class Const
{
    // Tower classes as they appear in asset names, e.g. Class1Archer.prefab or Class2Mage3.png.
    public const string ARCHER = "Archer";
    public const string BARRACK = "Barrack";
    public const string CANNON = "Cannon";
    public const string MAGE = "Mage";
    public const string CLASS1 = "Class1";
    public const string CLASS2 = "Class2";

    // Spine asset names inside a unit's folder.
    public const string SPINE_SKELETON_DATA = "skeleton_SkeletonData";
    public const string SPINE_CONTROLLER_LOWER_CASE = "skeleton_controller";

    /// <summary>
    /// Slack added to a unit's attack range, in world units.
    /// </summary>
    public const float FloatE = 0.1f;

    public enum GameMode
    {
        NONE = 0,
        CAMPAIGN = 1,
        PVP = 2
    }

    public const int GAME_MODE_CAMPAIGN = (int)GameMode.CAMPAIGN;
    public const int GAME_MODE_PVP = (int)GameMode.PVP;

    /// <summary>
    /// The server's tower types, the numbers of BaseTower.TowerType: 1 to 4 are class 1, 5 to 8
    /// class 2.
    /// </summary>
    public enum TowerType
    {
        ARROW = (int)TowerDefense.Unit.BaseTower.TowerType.DOTHRAKI_ARCHER,
        SOLDIER = (int)TowerDefense.Unit.BaseTower.TowerType.DOTHRAKI_BARRACK,
        MAGE = (int)TowerDefense.Unit.BaseTower.TowerType.DOTHRAKI_MAGE,
        CANNON = (int)TowerDefense.Unit.BaseTower.TowerType.DOTHRAKI_CANNON,
        ARROW_FAST = (int)TowerDefense.Unit.BaseTower.TowerType.STARK_ARCHER,
        SOLDIER2 = (int)TowerDefense.Unit.BaseTower.TowerType.STARK_BARRACK,
        MAGE2 = (int)TowerDefense.Unit.BaseTower.TowerType.STARK_MAGE,
        CANNON_CHARCOA = (int)TowerDefense.Unit.BaseTower.TowerType.STARK_CANNON
    }

    /// <summary>
    /// A cannon's look by its evolution index, level + supLevel - 2.
    /// </summary>
    public enum CanonType
    {
        style1 = 0,
        style2 = 1,
        style3 = 2,
        style4 = 3
    }

    /// <summary>
    /// Rarity names by a hero's classify, which starts at 1.
    /// </summary>
    public static readonly string[] RARE_TYPE = { "", "Common", "Rare", "Epic", "Legendary" };

    // Caps of the stat bars: a bar is full at the top level with the largest bonus per level.
    public const int MAX_HERO_LEVEL = 20;
    public const int MAX_SOLDIER_LEVEL = 20;
    public const int MAX_STAT_BONUS = 10;

    /// <summary>
    /// Souls of the hero's classify that a stat reset costs.
    /// </summary>
    public const int REST_COST = 10;

    /// <summary>
    /// Campaign levels to finish before PvP opens.
    /// </summary>
    public const int REQUIRE_FINISHED_LEVEL = 3;

    public const string FACEBOOk_GROUP = "https://www.facebook.com/";

    /// <summary>
    /// PlayerPrefs key of GameSetting.
    /// </summary>
    public const string PREF_SETTINGS = "GameSetting";

    // Tutorials, by the name GameSetting records once each is shown.
    public const string TUTORIAL_MAIN = "TutorialMain";
    public const string TUTORIAL_MAP = "TutorialMap";
    public const string TUTORIAL_MAP_SELECTED = "TutorialMapSelected";
    public const string TUTORIAL_CAMPAIGN = "TutorialCampaign";
    public const string TUTORIAL_PVP = "TutorialPvp";
    public const string TUTORIAL_PVP_BATTLE = "TutorialPvpBattle";
    public const string TUTORIAL_BUY_HERO = "TutorialBuyHero";
}
