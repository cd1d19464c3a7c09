/// <summary>
/// Gathers skill identifiers as const strings in one static class, so other code can name a skill
/// by field instead of repeating the literal. The level comments only group the fields in the
/// source, and nothing here stores a skill's level or order. Because these are const, each value is
/// copied into the code that uses it at compile time, so changing a value also means rebuilding
/// that code.
/// </summary>
public static class SkillConst 
{
	/// <summary>
	/// Values are written in PascalCase while field names use upper snake case; string equality
	/// with == is ordinal and case-sensitive, so "BustArrows" and "bustarrows" would not match.
	/// </summary>
	public const string BUST_ARROWS = "BustArrows";
	public const string CRIMSON = "Crimson";
	public const string SLUMBER_ARROWS = "SlumberArrows";
	public const string HUNTER_MARK = "HunterMark";
	public const string POISON_ARROWS = "PoisonArrows";
	public const string WRATH_OF_THE_FOREST = "WrathOfTheForest";

	//level 2
	public const string BARRAGE = "Barrage";
	public const string FALCONER = "Falconer";
	public const string MULTI_SHOOT = "MultiShoot";
	public const string HEALING = "Healing";
	/// <summary>
	/// The field name is singular but its value is "ThrowingAxes"; only the value is carried by the
	/// constant, so renaming the field does not change the text that is compared.
	/// </summary>
	public const string THROWING_AXE = "ThrowingAxes";
	public const string WHIRLWIND_ATTACK = "WhirlwindAttack";
	public const string DOUBLE_DAGGERS = "DoubleDaggers";
	public const string LIFE_STEALER_STRIKE = "LifeStealerStrike";
	public const string SNEAK_ATTACK = "SneakAttack";
	public const string PICKKPOCKET = "Pickpocket";
	public const string ARTERIAL_STRIKE = "ArterialStrike";

	//level 3
	public const string DEATH_RAY = "DeathRay";
	public const string TELEPORT = "Teleport";
	public const string TOTEM_WEAKNESS = "TotemWeakness";
	public const string TOTEM_SPIRIT = "TotemSpirit";
	public const string TEAR_ARMOR = "TearAmor";
	public const string DECREASE_ARMOR = "DecreaseArmor";
	public const string TWISTER = "Twister";
	public const string CRITICAL_MASS = "CriticalMass";
	public const string WARD_OF_DISRUPTION = "WardOfDisruption";
	public const string ELDRITCH_DOOM = "EldritchDoom";

	//level 4
	public const string MORTAR = "Mortar";
	/// <summary>
	/// No two constants in this class share a value, so any one of these strings corresponds to
	/// exactly one field.
	/// </summary>
	public const string WASTE_DISPOSAL = "WasteDisposal";
	public const string DEBRIS = "Debris";
	public const string FURNACE_BLAST = "FurnaceBlast";
	public const string CLOBBER = "Clobber";
	public const string FIERY_NUT = "FieryNut";
	public const string SYLYAN_CURSE = "SylyanCurse";
	public const string COURAGE = "Courage";
	public const string RETRIBUTION = "Retribution";
	public const string FLURRY = "Flurry";
	public const string SPIKE_ARMOR = "SpikeArmor";
	public const string TORNADO = "Tornado";

	//level 5
	public const string BONE_DANCE = "BoneDance";
	public const string RAY_SACRIFICE = "RaySacrifice";
	public const string DREAD_AURA = "DreadAura";
	public const string VOODOO_MAGIC = "VoodooMagic";
	public const string LOOTING = "Looting";
	public const string RUM_AND_BANG = "RumAndBang";
	public const string RELEASE_THE_KRAKEN = "ReleaseTheKraken";

	//level 6
	public const string BLAZING_BREATH = "BlazingBreath";
	public const string FEAST = "Feast";
	public const string FIERY_MIST = "FieryMist";
	public const string WILDFIRE_BARRAGE = "WildfireBarrage";

	//level 7
	public const string MultiShot = "MULRISHOT";
	/// <summary>
	/// The level 7 grouping exists only as a comment, so moving a field into another group changes
	/// nothing at run time.
	/// </summary>
	public const string CALL_OF_THE_WILD = "CallOfTheWild";
	public const string SHADOW_DODGE = "ShadowDodge";
	public const string SHADOW_DANCE = "ShadowDance";
	public const string LETHAL_STRIKE = "LethalStrike";

	//level 8
	public const string HOLY_LIGHT = "HolyLight";
	public const string CONSECRATE = "Consecrate";
	/// <summary>
	/// The field WING_OF_LIGHT holds "WingsOfLight", so any text compared against it must use that
	/// exact plural spelling.
	/// </summary>
	public const string WING_OF_LIGHT = "WingsOfLight";
	public const string BLESSED_ARMOR = "BlessedArmor";

	//level 9
	public const string ROOTSPIKES = "Rootspikes";
	/// <summary>
	/// Rootspikes, Oakseeds, Branchball and Springsap lowercase their second word, unlike most
	/// values here, and a case-sensitive comparison keeps that difference.
	/// </summary>
	public const string OAKSEEDS = "Oakseeds";
	public const string NATURE_WRATH = "NatureWrath";
	public const string BRANCHBALL = "Branchball";
	public const string SPRINGSAP = "Springsap";
	public const string SPINE_RAIN = "SpineRain";

	//level 10
	public const string BONE_GOLEM = "BoneGolem";
	public const string PLAGUE_CARRIER = "PlagueCarrier";
	public const string DISEASE_NOVA = "DiseaseNova";
	public const string UNSTABLE_DISEASE = "UnstableDisease";
	public const string SPAWN_GIANT_WASPS = "SpawnGiantWasps";

	//level 11
	public const string HAMMER_SMASH = "HammerSmash";
	public const string EARTQUAKE = "Eartquake";

	//level 12
	public const string DODGE_MELEE_ATK = "DodgeMeleeAtk";
	public const string DOUBLE_DAMGE = "DoubleDamage";
	
	//level 13
	public const string DODGE_RANGE_ATK = "DodgeRangeatk";
	public const string MIRAGE = "Mirage";

	//level 14
	public const string ARCANE_STORM = "ArcaneStorm";
	public const string CHIEFTAIN_ZEAL = "ChieftainZeal";
	public const string CHEW_AND_SWALLOW = "ChewAndSwallow";
	public const string FROZEN_STOMPING = "FrozenStomping";

	//level 15
	public const string WEREWOLVES = "Werewolves";
	/// <summary>
	/// Adding a skill needs only a new const line in this class, since the class keeps no list or
	/// registry that would also have to be updated.
	/// </summary>
	public const string BASTARD_BOY = "BastardBoy";
	public const string DEATH_STRIKE = "DeathStrike";
	public const string VALE_KNIGHTS = "ValeKnights";
	public const string SPECTRAL_KNIGHTS = "SpectralKnights";
	public const string AXE_SWING = "AxeSwing";
	public const string THROW_MULTI_NETS = "ThrowMultiNets";
	public const string STORMING = "Storming";
	public const string BLOOD_DRAIN = "BloodDrain";
	public const string DEATH_AURA = "DeathAura";
	public const string CARRY_SOLDIERS = "CarrySoldiers";
}
