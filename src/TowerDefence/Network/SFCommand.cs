namespace TowerDefence.Network
{
	/// <summary>
	/// Giao thức đi.
	/// Các request được gửi từ client lên server phải thuộc giao thức này
	/// </summary>
	public static class SFCommand
	{
        /// <summary>
        /// Each value is the exact command name the server matches, case included. All codes here
        /// are distinct, and a new one must not reuse any of them.
        /// </summary>
        public const string GET_USER_INFO   = "GUI";               //Lấy thông tin user. Tra ve qua event USER_INFO

        /// <summary>
        /// Numeric codes are strings too, so "530" and "0530" would be different commands.
        /// </summary>
        public const string GET_TIME_SERVER = "530";               //Lấy thời gian server
        public const string UPDATE_CLIENT_OFFSET    = "531";       //Cập nhật thời gian từ giờ Local khi vô game

        public const string JOIN_ROOM_TYPE  = "JRT";               //Vào phòng theo kiểu
        public const string OUT_ROOM_TYPE   = "ORT";               //Thoát phòng
        public const string FOUND_COMPETITOR = "FC";
        public const string GAME_WAITING    = "gW";
        public const string PLAYER_READY    = "pR";
        public const string START_GAME      = "sG";                //Start game. server -> client
        public const string START_CAMPAIN   = "sC";                //Start Campain
        public const string ENTER_GAME      = "eG";
        /// <summary>
        /// The invite codes JRTBI, JRTBIR and JRTBIA share a prefix and differ only at the end, so
        /// match whole strings.
        /// </summary>
        public const string JOIN_ROOM_TYPE_BY_INVITE_ACCEPT = "JRTBIA";
        public const string JOIN_ROOM_TYPE_BY_INVITE = "JRTBI";  //Vào phòng theo lời mời
        public const string JOIN_ROOM_TYPE_BY_INVITE_RECEIVE = "JRTBIR";

        public const string UPDATE_GEM      = "bGs";               // Cập nhật số gem
        public const string WATCH_VIDEO     = "wVD";		        //Xem video

        public const string PLAYER_SURRENDER = "529";        //Đầu hàng
		public const string USE_ITEM         = "526";               //Sử dụng vật phẩm
        /// <summary>
        /// Campaign item use has its own code, "uIC", separate from "526" above.
        /// </summary>
        public const string USE_ITEM_CAMPAIGN= "uIC";              //Sử dụng vật phâm trong campaign

        /// <summary>
        /// Mixed case is part of the code, so send "CUrN" exactly.
        /// </summary>
        public const string CHANGE_USERNAME  = "CUrN";               //Đổi tên user
        public const string FRIEND_INVITE    = "FIV";              //Invite friend
        public const string FRIEND_GET       = "GFDs";             //Lấy danh sách bạn bè
        public const string FRIEND_ACCEPT    = "ACF";              //Chấp nhận kết bạn
        public const string FRIEND_REMOVE    = "RMF";              //Huỷ kết bạn
        public const string ADD_SOCIAL_FRIENDS = "ASF";            //Add mạng xã hội

        public const string DAILY_REWARD_INFO = "DRI";             //Lấy thông tin nhận thường
        public const string DAILY_FIRST_PVP_REWARD = "DFPR";       //Nhận quà trận đánh đầu tiên trong ngày
        public const string FREE_GEMS_AFTER_TIME = "FRAT";         //Lấy gem miễn phí sau 1 khoảng thời gian

		public const string UPDATE_DATA     = "516";               // Đồng bộ data các người chơi khác
        public const string UPDATE_POS      = "519";               // Đồng bộ toạ độ của khẩn vệ 

		public const string TRAINING_SOLIDER = "tNM";              // Yêu cầu training quân
		public const string FINISH_TRAINING_SOLIDER = "fTS";       // Yêu cầu nhận quân đã training xong

        /// <summary>
        /// Codes 502 to 529 carry battle actions, but 530 and 531 are time sync, so the numeric
        /// range alone does not mark a battle command.
        /// </summary>
        public const string END_GAME        = "502";               // Yêu cầu khi có người chơi chiến thắng
        public const string ATTACK_CMD      = "507";               // Gui lệnh tấn công và nhận về kết quả tấn công

        public const string MOVETO_ATTACK_TARGET = "508";           // Chạy đến attack khẩn vệ
             
        public const string SUMMON_MONSTERS = "520";                // Triệu tập quái

        public const string BUY_ITEM        = "bIm";                // buy item
        public const string BUY_HERO_PACK   = "bHP";                // Mua combo hero

        /// <summary>
        /// rHS resets hero skills and rSH resets hero level; they use the same letters in a
        /// different order.
        /// </summary>
        public const string DELETE_HERO     = "dLH";                // Xóa 1 logic hero
        public const string RESET_HERO_SKILL= "rHS";                // Rs skill hero
        public const string RESET_HERO      = "rSH";                // Rs lvl hero
        public const string UPGRADE_HERO_SKILL = "uSH";             // Yêu cầu lên skill hero
        public const string RENAME_HERO     = "rNH";                // Đoi ten hero

		/// <summary>
		/// UPGRADE_TOWER "uGT" is a different command from LEVELUP_TOWER "515" below.
		/// </summary>
		public const string UPGRADE_TOWER   = "uGT";                // Request update towers cap tower
        public const string RESET_UPGRADE_TOWER = "rUT";            // RS tower

		public const string BUILD_TOWER     = "503";                // request xây tháp
		public const string LEVELUP_TOWER   = "515";                // request nâng cấp tháp
		public const string SELL_TOWER      = "504";                // request bán tháp

		public const string TOWER_ATTACK    = "511";                // client request tấn công khẩn vệ

		public const string TOWER_CAMP      = "513";                // yêu cầu chạy quân đi đóng

		public const string LEVEL_UP_SKILL_TOWER = "521";           // yêu cầu tăng skill tháp
		public const string UNFROZEN_TOWER  = "524";                // yêu cầu mở làm lạnh tháp

		/// <summary>
		/// Soldier codes are not contiguous: they are 505, 510, 518 and 527.
		/// </summary>
		public const string CREATE_SOLDIER  = "505";                //Tạo quái đi
		public const string SOLDIER_MOVE_ON = "510";
		public const string SOLDIER_ACTIVE_SKILL = "518";          // Khẩn vệ active skill
		public const string SOLDIER_ATK     = "527";               // Gửi gói tin attack quái đến các khẩn vệ

        public const string WAVE_INFOR       = "522";              //thong tin wave trong dem gio dao dien
        public const string START_WAVE       = "523";              //Thong bao start wave trong dem-di chuyen den game

        public const string COMPLETE_CAMPAIGN = "cCp";             //hoan thanh campaign

        public const string MOVE_HERO = "525";                       //Di chuyen anh hung

        public const string HERO_LEVELUP = "528";        //Hero lên cấp
    }
}
