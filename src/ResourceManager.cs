/*
 * Each path below is a compile-time string made of a folder stem plus an asset name, and a caller
 * hands it to one of three getters. Each getter passes the path with a pack key to
 * TWAssetBundleManager.instance and returns what that call yields: GetInGameAsset and
 * GetSpriteFromAsset read the PREFAB_CAMPAIGN pack, and GetCommonAsset reads the DONT_DESTROY
 * pack. The private stems are reached only through the constants built on them, while the public
 * stems let callers join names of their own.
 */
using UnityEngine;

/// <summary>
/// Where the game's assets lie in the content packs, and the getters that load them. Battle assets
/// come from the campaign pack; assets shown in every scene (unit animations, hero skeletons) from
/// the pack kept for the whole run. Each prefab is named after what it shows.
/// </summary>
public static class ResourceManager
{
    /// <summary>
    /// Public folder stems end in a slash, so a caller joins names straight on: PathTowerPrefab +
    /// Const.CLASS1 + Const.ARCHER gives Prefabs/Tower/Class1Archer.
    /// </summary>
    public const string PathTowerPrefab = "Prefabs/Tower/";
    /// <summary>
    /// Tower pictures follow the same scheme with a number at the end: PathTowerImage +
    /// Const.CLASS2 + Const.MAGE + 3 gives Textures/Tower/Class2Mage3, since C# turns the int into
    /// text when it is added to a string.
    /// </summary>
    public const string PathTowerImage = "Textures/Tower/";
    public const string PathSoldier = "Prefabs/Soldier/";
    public const string PathPrefabEnemy = "Prefabs/Enemy/";
    /// <summary>
    /// The two Spine stems have no trailing slash, unlike the other stems, so a caller must add the
    /// separator itself before the name it joins on.
    /// </summary>
    public const string PathSpineHero = "Spine/Hero";
    public const string PathSpineSoldier = "Spine/Soldier";
    /// <summary>
    /// These three stems are private, so map, item and effect assets are reached through the full
    /// path constants below rather than through names a caller builds.
    /// </summary>
    const string PathMapPrefab = "Prefabs/Map/";
    const string PathItemPrefab = "Prefabs/Item/";
    const string PathEffectPrefab = "Prefabs/Effect/";

    // Map objects.
    public const string GOLD_MINE = PathMapPrefab + "GoldMine";
    /// <summary>
    /// The stem is joined at compile time, so SPAWN_MARK is the single constant string
    /// Prefabs/Map/SpawnMark and can be used wherever a constant is required.
    /// </summary>
    public const string SPAWN_MARK = PathMapPrefab + "SpawnMark";
    public const string TERRAIN = PathMapPrefab + "Terrain";

    // Item icons dragged over the map.
    public const string ORANGE_SKILL_ITEM_DRAG = PathItemPrefab + "OrangeSkillItemDrag";
    public const string RED_SKILL_ITEM_DRAG = PathItemPrefab + "RedSkillItemDrag";
    public const string VIOLET_SKILL_ITEM_DRAG = PathItemPrefab + "VioletSkillItemDrag";

    // Effects; SPINE_RAIN is the stem of SpineRain1 to SpineRain3.
    public const string APPEAR = PathEffectPrefab + "Appear";
    /// <summary>
    /// In places an effect constant is named apart from its file: ARYA loads AryaGhost, NETED loads
    /// Netted and HAMER_SMASH_BODY loads HammerSmashBody. The string, not the constant's name, is
    /// what must match the asset in the pack.
    /// </summary>
    public const string ARCANE_STORM = PathEffectPrefab + "ArcaneStorm";
    public const string ARCANE_STORM_DECAL = PathEffectPrefab + "ArcaneStormDecal";
    public const string ARYA = PathEffectPrefab + "AryaGhost";
    public const string BLAZING_BREATH = PathEffectPrefab + "BlazingBreath";
    public const string BLAZING_BREATH_GROUND = PathEffectPrefab + "BlazingBreathGround";
    public const string BLEEDING = PathEffectPrefab + "Bleeding";
    public const string BLOOD_DRAIN = PathEffectPrefab + "BloodDrain";
    public const string BUST_ARROWS = PathEffectPrefab + "BustArrows";
    public const string CANNON_EXPLOSION = PathEffectPrefab + "CannonExplosion";
    public const string CHIEFTAIN_ZEAL = PathEffectPrefab + "ChieftainZeal";
    public const string CONSECRATE = PathEffectPrefab + "Consecrate";
    public const string COURAGE = PathEffectPrefab + "Courage";
    public const string CRIMSON = PathEffectPrefab + "Crimson";
    public const string CRITICAL_MASS_EXPLOSION = PathEffectPrefab + "CriticalMassExplosion";
    public const string CURSE = PathEffectPrefab + "Curse";
    public const string DEATH_STRIKE = PathEffectPrefab + "DeathStrike";
    public const string DODGE = PathEffectPrefab + "Dodge";
    public const string DOUBLE_DAMGE = PathEffectPrefab + "DoubleDamage";
    public const string DREAD_AURA = PathEffectPrefab + "DreadAura";
    public const string DYNAMITE = PathEffectPrefab + "Dynamite";
    public const string ELDRITCH_DOOM = PathEffectPrefab + "EldritchDoom";
    public const string EXPLOSION_FRAGMENT = PathEffectPrefab + "ExplosionFragment";
    public const string FALCON_DEAD = PathEffectPrefab + "FalconDead";
    public const string FIERY_MIST = PathEffectPrefab + "FieryMist";
    public const string FIRE_EFFECT = PathEffectPrefab + "FireEffect";
    public const string FROZEN_STAFF = PathEffectPrefab + "FrozenStaff";
    public const string FROZEN_STOMPING = PathEffectPrefab + "FrozenStomping";
    public const string GOLDMINE_COIN = PathEffectPrefab + "GoldmineCoin";
    public const string GRAVEYARD = PathEffectPrefab + "Graveyard";
    public const string HAMER_SMASH_BODY = PathEffectPrefab + "HammerSmashBody";
    public const string HEALING = PathEffectPrefab + "Healing";
    public const string HOLY_LIGHT = PathEffectPrefab + "HolyLight";
    public const string HUNTER_MARK = PathEffectPrefab + "HunterMark";
    public const string LAVA = PathEffectPrefab + "Lava";
    public const string LETHAL_STRIKE = PathEffectPrefab + "LethalStrike";
    public const string MAN_OF_STONE_FURNACE_BLAST = PathEffectPrefab + "ManOfStoneFurnaceBlast";
    public const string MAN_OF_STONE_NORMAL = PathEffectPrefab + "ManOfStoneNormal";
    public const string MOTAR_EXPLOSION = PathEffectPrefab + "MotarExplosion";
    public const string NATURE_WRATH = PathEffectPrefab + "NatureWrath";
    public const string NETED = PathEffectPrefab + "Netted";
    public const string PLAGUE_CARRIER = PathEffectPrefab + "PlagueCarrier";
    public const string POISON_ARROWS = PathEffectPrefab + "PoisonArrows";
    public const string RALLY_FLAG = PathEffectPrefab + "RallyFlag";
    public const string RELEASE_THE_KRAKEN = PathEffectPrefab + "ReleaseTheKraken";
    public const string ROOTSPIKES = PathEffectPrefab + "Rootspikes";
    public const string SELECT_FAIL = PathEffectPrefab + "SelectFail";
    public const string SELECT_ICON = PathEffectPrefab + "SelectIcon";
    public const string SELECT_SUCCESS = PathEffectPrefab + "SelectSuccess";
    public const string SHIELD_BREAK = PathEffectPrefab + "ShieldBreak";
    public const string SILENCE = PathEffectPrefab + "Silence";
    public const string SLUMBER_ARROWS = PathEffectPrefab + "SlumberArrows";
    public const string SMOKE_DECAL = PathEffectPrefab + "SmokeDecal";
    public const string SPINE_RAIN = PathEffectPrefab + "SpineRain";
    public const string STORM = PathEffectPrefab + "Storm";
    public const string STUN = PathEffectPrefab + "Stun";
    public const string SYLYAN_CURSE = PathEffectPrefab + "SylyanCurse";
    public const string TEAR_ARMOR = PathEffectPrefab + "TearArmor";
    public const string TELEPORT = PathEffectPrefab + "Teleport";
    public const string TOTEM_RED_GROUND = PathEffectPrefab + "TotemRedGround";
    public const string TOTEM_SPIRIT = PathEffectPrefab + "TotemSpirit";
    public const string TOTEM_VIOLET_GROUND = PathEffectPrefab + "TotemVioletGround";
    public const string TOTEM_WEAKNESS = PathEffectPrefab + "TotemWeakness";
    public const string TOTEM_WEAKNESS_AFFECT = PathEffectPrefab + "TotemWeaknessAffect";
    public const string UNSTABLE_DISEASE = PathEffectPrefab + "UnstableDisease";
    public const string WASTE_DISPOSAL_THROWING = PathEffectPrefab + "WasteDisposalThrowing";
    public const string WILD_FIRE_BARRAGE = PathEffectPrefab + "WildFireBarrage";
    public const string WILD_FIRE_BARRAGE_GROUND = PathEffectPrefab + "WildFireBarrageGround";
    public const string WINE_GOURD = PathEffectPrefab + "WineGourd";
    public const string WING_OF_LIGHT = PathEffectPrefab + "WingOfLight";
    public const string WING_OF_LIGHT_GROUND = PathEffectPrefab + "WingOfLightGround";
    public const string WRATH_OF_THE_FOREST = PathEffectPrefab + "WrathOfTheForest";

    /// <summary>
    /// A prefab of the battle, by its path in the campaign pack.
    /// </summary>
    public static Object GetInGameAsset(string path)
    {
        // The asset is fetched as a GameObject but returned as Object, so a caller that needs
        // GameObject members must cast the result back.
        return TWAssetBundleManager.instance.GetAsset<GameObject>(TWAssetBundleManager.PREFAB_CAMPAIGN, path);
    }

    /// <summary>
    /// Sprites here come from the campaign pack, like battle prefabs. A sprite kept in the
    /// DONT_DESTROY pack is read through GetCommonAsset&lt;Sprite&gt; instead.
    /// </summary>
    public static Sprite GetSpriteFromAsset(string path)
    {
        return TWAssetBundleManager.instance.GetAsset<Sprite>(TWAssetBundleManager.PREFAB_CAMPAIGN, path);
    }

    /// <summary>
    /// The path is looked up in the DONT_DESTROY pack, so a path that GetInGameAsset finds need not
    /// be found here, and the reverse. The constraint keeps T to Unity objects, which matches
    /// GetAsset&lt;T&gt;.
    /// </summary>
    public static T GetCommonAsset<T>(string path) where T : Object
    {
        return TWAssetBundleManager.instance.GetAsset<T>(TWAssetBundleManager.DONT_DESTROY, path);
    }
}
