/*
 * Error keys as compile-time string constants of the form Error.<Name>. Because they are const,
 * each value is copied into the calling code when it compiles, so changing one means rebuilding
 * the callers too. The class has no state or methods.
 */
namespace tdpvp.util
{
    /// <summary>
    /// Localize Errors Send From Server
    /// </summary>
    public class LocalizeKeys
    {
        public const string ERROR_NOT_ENOUGH_GEMS = "Error.NotEnoughGems";
        /// <summary>
        /// The key text differs from the constant name here (HeroPackage, not HeroPack), so search
        /// usages by value as well as by name.
        /// </summary>
        public const string ERROR_PURCHASE_HERO_PACK = "Error.PurchaseHeroPackage";
        public const string ERROR_PURCHASE_ITEM = "Error.PurchaseItem";

        /// <summary>
        /// HeroTraining is a separate key from ERROR_TRAINING and from the Minion training keys.
        /// </summary>
        public const string ERROR_HERO_IS_TRAINING = "Error.HeroTraining";

        public const string ERROR_WATCH_VIDEO = "Error.WatchVideo";

        public const string ERROR_INVITER_NOT_EXIST = "Error.InviterNotExist";
        public const string ERROR_FRIEND_SIZE_LIMIT = "Error.FriendSizeLimit";
        public const string ERROR_USER_INFO = "Error.UserInfo";

        public const string ERROR_CANT_USE_ITEM = "Error.CantUseItem";
        /// <summary>
        /// The key is Error.UpgradeTower, without the Cant of the constant name.
        /// </summary>
        public const string ERROR_CANT_UPGRADE_TOWER = "Error.UpgradeTower";

        /// <summary>
        /// The key uses the singular Star, although the constant says STARS.
        /// </summary>
        public const string ERROR_NOT_ENOUGH_STARS = "Error.NotEnoughStar";
        public const string ERROR_UPGRADE_HERO_SKILL = "Error.UpgradeHeroSkill";
        public const string ERROR_NOT_ENOUGH_SKILL_POINT = "Error.NotEnoughSkillPoint";
        public const string ERROR_HERO_SKILL_MAX = "Error.HeroSkillMax";
        public const string ERROR_IN_COOLDOWN = "Error.InCoolDown";
        public const string ERROR_RESTRICTED = "Error.Restricted";
        public const string ERROR_ROOM_FULL = "Error.RoomFull";
        public const string ERROR_SELECT_MAP = "Error.SelectMap";
        public const string ERROR_FINISH_TRAINING = "Error.FinishTraining"; //we don't show

        public const string ERROR_MINION_TRAINING = "Error.MinionTraining";
        public const string ERROR_MINION_NOT_TRAINING = "Error.MinionNotTraining"; //we don't show
        public const string ERROR_MINION_TRAINING_LIMIT = "Error.MinionTrainingLimit";

        public const string ERROR_TRAINING = "Error.Training";
        public const string ERROR_HERO_TRAINING_LIMIT = "Error.HeroTrainingLimit";

        /// <summary>
        /// The key carries an extra Upgrade suffix that the constant name lacks.
        /// </summary>
        public const string ERROR_RESET_TOWER = "Error.ResetTowerUpgrade";

        public const string ERROR_NOT_ENOUGH_SOULS = "Error.NotEnoughSouls";

        public const string ERROR_JOIN_ROOM = "Error.JoinRoom";
        public const string ERROR_LOW_RANK = "Error.LowRank";
        public const string ERROR_ROOMTYPE_NOT_EXIST = "Error.RoomTypeNotExist";
        public const string ERROR_OUT_ROOM = "Error.OutRoom";

        public const string ERROR_FRIEND_ALREADY = "Error.FriendAlready";
        public const string ERROR_FRIEND_NOT_EXIST = "Error.FriendNotExist";
        /// <summary>
        /// The key drops the User part of the constant name.
        /// </summary>
        public const string ERROR_USER_NOT_ONLINE = "Error.NotOnline";

        public const string ERROR_MINION_READY = "Error.MinionReady";
        public const string ERROR_HERO_READY = "Error.HeroReady";
        public const string ERROR_HERO_NOT_EXIST = "Error.HeroNotExist";
        /// <summary>
        /// The key ends in ResetSkill rather than Reset.
        /// </summary>
        public const string ERROR_HERO_RESET = "Error.HeroResetSkill";

        public const string ERROR_ACCEPT_CHALLENGE = "Error.AcceptChallenge";
        public const string ERROR_FEE_ACCEPT_CHALLENGE = "Error.FeeAcceptChallenge";

        public const string ERROR_USERNAME_EXIST = "Error.UserNameExist";
        public const string ERROR_CANT_CHANGE_USERNAME = "Error.CantChangeUserName";
        /// <summary>
        /// The casing of the name part varies between neighbours: UserName here and in
        /// ERROR_USERNAME_EXIST, Username in ERROR_USERNAME_SPECIAL_CHARACTER. Any lookup must
        /// match the exact text.
        /// </summary>
        public const string ERROR_USERNAME_MAX_LENGTH = "Error.UserNameMaxLength";
        public const string ERROR_USERNAME_SPECIAL_CHARACTER = "Error.UsernameSpecialCharacter";
        public const string ERROR_ACC_TYPE_NOT_ALLOWED = "Error.AccTypeNotAllowed";
        public const string ERROR_INVITE_ACC_TYPE_NOT_ALLOWED = "Error.InviteAccTypeNotAllowed";
    }
}
