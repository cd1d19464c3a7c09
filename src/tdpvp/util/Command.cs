namespace tdpvp.util
{
    /// <summary>
    /// Command codes must match the server's extension handlers exactly, including letter case.
    /// They are static fields, not const, so they can be reassigned.
    /// </summary>
    public static class Command
    {
        /// <summary>
        /// The "$" prefix marks a client-side signal sent before login, unlike the short server
        /// codes.
        /// </summary>
        public static string SIGN_UP = "$SignUp.Submit"; //client signal before login

        //Command Common
        public static string GET_USER_INFO = "GUI";

        public static string JOIN_ROOM_TYPE = "JRT";
        public static string OUT_ROOM_TYPE = "ORT";
        public static string JOIN_ROOM_TYPE_BY_INVITE = "JRTBI";             //Join room by invite friend
        public static string JOIN_ROOM_TYPE_BY_INVITE_RECEIVE = "JRTBIR";     //command send to invited friend notify, return id room
        public static string JOIN_ROOM_TYPE_BY_INVITE_ACCEPT = "JRTBIA";

        public static string START_CAMPAIN = "sC";                            //Come on the campain!!!
        public static string FOUND_COMPETITOR = "FC";                          //Server tells two players get into the same room
        /// <summary>
        /// Numeric-string codes are a separate group from the letter codes; keep them unique across
        /// both groups.
        /// </summary>
        public static string CREATE_GAME_ROOM = "001";
        public static string GAME_BE_CANCLE = "GBC";                          //Game be canceled

        public static string NOT_USE_UDP = "NoUDP";

        public static string DAILY_FIRST_PVP_REWARD = "DFPR";     //Command to request free firsy pvp win reward
        public static string FREE_GEMS_AFTER_TIME = "FRAT";     //Command to get free gems after each time
        public static string DAILY_REWARD_INFO = "DRI";    // command to get done quest info to daily reward dialog

        //Command Friends
        public static string FRIEND_INVITE = "FIV";                       //Command to invite new friend
        public static string FRIEND_RECEIVE_INVITE = "FRI";              //Command to notify receiving friend request
        public static string FRIEND_ACCEPT = "ACF";
        public static string FRIEND_GET = "GFDs";
        public static string FRIEND_REMOVE = "RMF";

        //Command Items
        public static string WATCH_VIDEO = "wVD";              //COmmand to watch video
        public static string CHANGE_USERNAME = "CUrN";              //COmmand to change username
        public static string ADD_SOCIAL_FRIENDS = "ASF";        //Command to add friend from Facebook and Facebook friends
        public static string BUY_ITEM = "bIm";
        public static string BUY_GEMS = "bGs";
        public static string BUY_HERO_PACK = "bHP";
        public static string UPGRADE_TOWER = "uGT";
        public static string RESET_UPGRADE_TOWER = "rUT";

        //Command Heros
        public static string DELETE_HERO = "dLH";
        public static string RESET_HERO = "rSH";
        public static string UPGRADE_HERO_SKILL = "uSH";
        public static string RESET_HERO_SKILL = "rHS";

        //Command Minions
        public static string TRAINING_SOLIDER = "tNM";
        public static string FINISH_TRAINING_SOLIDER = "fTS";

        public static string RENAME_HERO = "rNH";

        public static string START_GAME = "sG";
        public static string ENTERED_GAME = "eG";
        public static string GAME_WAITING = "gW";
        public static string PLAYER_READY = "pR";

        //GAME CORE COMMAND

        public static string END_GAME = "502";
        public static string BUILD_TOWER = "503";
        public static string REMOVE_TOWER = "504";
        public static string SPAWN_SOLIDERS = "505";
        public static string ATTACK_CMD = "507";
        public static string MOVETO_ATTACK_TARGET = "508";
        public static string SOLIDER_CONTINUE_MOVE = "510";
        public static string TOWER_ATTACK = "511";
        public static string TOWER_CAMP = "513";
        public static string DEFEND_CMD = "514";
        public static string LEVELUP_TOWER = "515";
        public static string UPDATE_DATA = "516";
        public static string SOLDIER_ACTIVE_SKILLS = "518";
        public static string UPDATE_POS = "519";
        public static string SUMMON_MONSTERS = "520";
        public static string LEVEL_UP_SKILL_TOWER = "521";
        public static string WAVE_INFOR = "522";
        public static string START_WAVE = "523";
        public static string UNFROZEN_TOWER = "524";
        public static string MOVE_HERO = "525";
        public static string USE_ITEM = "526";
        public static string SOLDIER_ATK = "527";
        public static string HERO_LEVELUP = "528";
        public static string PLAYER_SURRENDER = "529";
    }
}
