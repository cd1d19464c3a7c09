/*
 * Collects string constants used as field keys, grouped in regions for common, entity, soldier,
 * hero, tower, skill, wave and battle-end data, with ungrouped keys between the regions. Each
 * member is a public const, so its value is copied into every caller at build time. Changing a
 * value therefore means rebuilding those callers, and anything reading the same data must use the
 * identical string. No two constants here share a value, which keeps keys from overwriting one
 * another in a single object; keep it that way when adding keys.
 */
namespace tdpvp.util
{
    public class CommandKey
    {
        #region "KEY COMMON"
        public const string error = "err";
        /// <summary>
        /// Values range from full words to short codes like this one. Data carries the value, not
        /// the constant name, so search by the value when tracing a field.
        /// </summary>
        public const string gameServerAddress = "gSA";
        public const string gameTime = "gameTime";
        public const string waitTime = "waitTime";
        public const string enemyCooldown = "enemyCooldown";
        /// <summary>
        /// userId maps to "uId", and username, heroId and heroType below are shortened the same
        /// way; playerId further down is a separate full-length key, not an alias.
        /// </summary>
        public const string userId = "uId";
        public const string username = "usrn";
        public const string heroId = "hId";
        public const string heroType = "hT";
        public const string playerId = "playerId";
        public const string players = "players";
        public const string minions = "minions";
        public const string playerClass = "playerClass";
        public const string campaignStars = "campaignStars";
        public const string userGems = "userGems";
        /// <summary>
        /// The constant is named eloPoint but the stored text is just "elo"; addElo in the
        /// battle-end group is a different key.
        /// </summary>
        public const string eloPoint = "elo";
        public const string userHeroes = "userHeroes";
        public const string userMinions = "userMinions";
        public const string userItems = "userItems";
        public const string userMaps = "userMaps";
        public const string userSouls = "userSouls";
        public const string freeItem = "freeItem";
        public const string freePackOpened = "freePackOpened";
        public const string timeOpened = "timeOpened";
        public const string userTowerUpgrades = "userTowerUpgrades";

        public const string friends = "friends";
        public const string pvpRank = "pvpRank";
        public const string tierRank = "tierRank";
        public const string pvpWinCombo = "pvpWinCombo";
        /// <summary>
        /// The constant name is plural but the value is singular ("pvpWin"), so the literal
        /// "pvpWins" would not match this key.
        /// </summary>
        public const string pvpWins = "pvpWin";
        public const string rankBattles = "rankBattles";
        public const string requireRankBattles = "requireRankBattles";

        public const string totalPvPBattle = "totalPvPBattle";
        public const string bestRank = "bestRank";
        public const string bestTier = "bestTier";
        public const string bestReward = "bestReward";
		
		public const string thirdPartyType = "thirdPartyType";
        public const string thirdPartyId = "thirdPartyId";
        public const string friendId = "friendId";
        public const string friendState = "friendState";
        public const string isOnline = "isOnline";
        public const string isSocial = "isSocial";
        public const string heroClass = "heroClass";
        public const string skillUpgrades = "skillUpgrades";
        public const string exp = "exp";
        public const string training = "training";
        public const string trainingTime = "trainingTime";
        public const string heroClassify = "heroClassify";
        public const string nextLvExp = "nextLvExp";
        public const string minionId = "minionId";
        public const string minionClass = "minionClass";
        /// <summary>
        /// roomType is sent as "rType", so the literal "roomType" would not match.
        /// </summary>
        public const string roomType = "rType";

        public const string mapLevel = "mapLevel";
        public const string mapChapter = "mapChapter";
        #endregion

		public const string fee = "fee";
		public const string buildPoints = "buildPoints";
		public const string movePaths = "movePaths";
		public const string otherBuildings = "otherBuildings";
		public const string pathCollider = "pathCollider";
		public const string backgrounds = "backgrounds";
		public const string decorators = "decorators";

		/// <summary>
		/// The inviter id and inviter name keys differ only by a trailing capital I, so use the
		/// constants rather than retyping the strings.
		/// </summary>
		public const string inviterId = "ivtrI";
		public const string invitername = "ivtr";
		public const string inviteename = "ivte";

		#region "KEY ENTITY"
		/// <summary>
		/// The entity id is the bare key "id", and one object level can hold only one value under
		/// it.
		/// </summary>
		public const string entityId = "id";
		public const string ownerId = "ownerId";
		/// <summary>
		/// Position is split into the single-letter keys x and y; campx and campy further down are
		/// a separate pair.
		/// </summary>
		public const string xPos = "x";
		public const string yPos = "y";
		public const string level = "level";
        public const string maxLevel = "maxLevel";
		public const string name = "name";
        public const string localizeName = "lcName";
		/// <summary>
		/// The key text is exactly "dame", and maxDame and dameType share that stem. Renaming a
		/// constant only changes source code, while editing its string changes the key itself.
		/// </summary>
		public const string dame = "dame";
        public const string maxDame = "maxDame";
        public const string dameType = "dameType";
		public const string atkSpeed = "atkSpeed";
		public const string range = "range";
	    public const string bounding = "bounding";
		public const string playerOrder = "playerOrder";
        public const string coin = "coin";
        public const string isAttackPlayer = "isAttackPlayer";
        public const string duration = "duration";
        public const string soldiers = "soldiers";
        public const string pathId = "pathId";
        public const string nextPointId = "nextPointId";
        public const string moveRevert = "moveRevert";
		public const string targetId = "targetId";
        public const string affect = "affect";
        public const string bonusStats = "bonusStats";
		#endregion
        
        #region "KEY SOLDIER"
        /// <summary>
        /// soldierSpec and the two keys after it spell the word differently in their values. Each
        /// key is matched exactly as written, so copy the constant rather than retyping the word.
        /// </summary>
        public const string soldierSpec        = "soldierSpec";
		public const string soliderSpecId      = "soliderSpecId";
		public const string soliderType        = "soliderType";
		public const string hp                 = "hp";
		public const string baseHp	           = "baseHp";
		public const string live               = "live";
		public const string amor               = "amor";
		public const string resistance         = "resistance";
		public const string moveSpeed	       = "moveSpeed";
		public const string moveType           = "moveType";
        public const string spawn              = "spawn";
		public const string specialSkill	   = "specialSkill";	//List specialSkill of soldier.
        public const string unitPerSpawn       = "unitPerSpawn";		//number unit per spawn for a kind of soldier.
        #endregion

        #region "KEY HERO"
        public const string classify = "classify";
        public const string prefabUrl = "prefabUrl";
        public const string icon = "icon";
        #endregion

        public const string campx = "campx";
        public const string campy = "campy";
        public const string towersLvUp = "towersLvUp";
        public const string skillsData = "skillsData";

		#region "KEY TOWER"
		public const string towerSpec          = "towerSpec";
		public const string towerSpecId        = "towerSpecId";		//id towerSpec.
		public const string towerType          = "towerType";
		public const string cost               = "cost";
		public const string bulletSpeed        = "bulletSpeed";
		public const string towerSkills        = "towerSkills";		//list skill of tower
		public const string towerImage         = "towerImage";
        public const string towerSupLevel      = "towerSupLevel";
        /// <summary>
        /// limitSoldiers is sent in the shortened form "limitSol", unlike its tower-group
        /// neighbours.
        /// </summary>
        public const string limitSoldiers      = "limitSol";
        public const string towerUpgrades      = "towerUpgrades";
        #endregion

        #region "KEY SKILL"
        public const string skillsActived      = "skillsActived";
        public const string skillTargets       = "skillTargets";
        public const string affectDuration     = "affectDuration";
        /// <summary>
        /// numOfMiniBomb and miniBombDistance are stored as "mnBomb" and "mnDistance"; the long
        /// forms never appear in the data.
        /// </summary>
        public const string numOfMiniBomb      = "mnBomb";
        public const string miniBombDistance   = "mnDistance";
        public const string numOfBullets       = "numOfBullets";
        public const string skillPositions     = "skillPositions";
        public const string skillType	 	= "skillType";		//type of skill: BuffSpeed, BuffRange, .
        public const string skillPoints     = "skillPoints";    //Cost of active skill
        public const string desc = "desc";
		#endregion

        #region "WAVELIST"
        public const string waveDelay = "waveDelay";
        public const string waveData = "waveData";
        /// <summary>
        /// amount is a plain word with no prefix, so any new key using the same text would collide
        /// with it.
        /// </summary>
        public const string amount = "amount";
        #endregion

        #region finish battle
        /// <summary>
        /// In the battle-end keys, addExp, addGems and addElo are distinct from the exp, userGems
        /// and elo keys defined earlier.
        /// </summary>
        public const string flyUnit = "flyUnit";
        public const string isLose = "isLose";
        public const string battleStar = "battleStar";
        public const string unlockMinion = "unlockMinion";
        public const string addExp = "addExp";
        public const string addGems = "addGems";
        public const string addElo = "addElo";
        public const string itemType = "itemType";
        public const string itemQuantity = "itemQuantity";
        /// <summary>
        /// userInfo is sent as "uIn", a separate key from the userId value "uId" despite differing
        /// by one letter.
        /// </summary>
        public const string userInfo = "uIn";
        #endregion
        
        /// <summary>
        /// upgradeTowerType is "ugTowerType"; towerType and towerUpgrades are other keys.
        /// </summary>
        public const string upgradeTowerType = "ugTowerType";
        
        public const string rewards = "rewards";
        public const string opened = "opened";
        public const string remain = "remain";

		public const string firstPvP = "firstPvP";
		public const string firstPvPReward = "firstPvPReward";
		public const string fbLoginReward = "fbLoginReward";
		public const string watchVideoReward = "watchVideoReward";

        /// <summary>
        /// freeRewardAfterTime is stored as "freeRewardAT", so a literal of the full name would not
        /// match.
        /// </summary>
        public const string freeRewardAfterTime = "freeRewardAT";
        public const string showGemShop = "showGemShop";

        /// <summary>
        /// heroItemPackId is stored as "hIPId"; heroId above is the separate key "hId".
        /// </summary>
        public const string heroItemPackId = "hIPId";

        /// <summary>
        /// friendInfo is "frI", distinct from the friendId and friends keys in the common group.
        /// </summary>
        public const string friendInfo = "frI";
    }
}
