/*
 * Static session state shared across the game: login credentials, the local and opposing
 * PlayerData, friend lists grouped by state, shop catalogues and the current user info. ClearData
 * resets the login, player and shop fields. UpdateUserItem edits the skill item quantities held in
 * MyUserInfo.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.manager.map;
using TowerDefine;
using TowerDefense.Controller;
using TowerDefense.Core;
using TowerDefense.PowerSkillUpgrade;
using TowerDefense.Utils;
using TowerDefense.View;
using UnityEngine;

namespace TowerDefense.Data
{
	public class ShareData
	{
		public static string Username;
		public static string Password;
		public static string Token;

	    public static MapInfo mapInfo;
	    public static int GameMode;
        public static PlayerData MyData;
        public static PlayerData CompetitorData;
        public static int MyClass;
        public static int HeroId;
        public static int CampaignMaxHp;
        public static Texture myAvatarTexture;
		/// <summary>
		/// Keyed by the three FriendInfoData state constants, each starting with an empty list.
		/// Lookups with those keys therefore succeed before any friend data arrives.
		/// </summary>
		public static Dictionary<int, List<FriendInfoData>> listFriends = new Dictionary<int, List<FriendInfoData>>()
		{
			{FriendInfoData.STATE_IN_RELATIONSHIP, new List<FriendInfoData>()},
			{FriendInfoData.STATE_REQUESTING, new List<FriendInfoData>()},
			{FriendInfoData.STATE_WAIT_FOR_ACCEPT, new List<FriendInfoData>()}
		};
	    public static List<FBFriend> ListFBFriends = new List<FBFriend>();
        public static WSRoomData.Data CurrentRoomPvP;
        public static UserInfo MyUserInfo;
        public static int PlayingChapter;
        public static int PlayingLevel;
        public static WSShopCategoryData ListShopCategory;
        public static WSGemItemData ListGemItemData;
		public static WSHeroItemData ListHeroItemData;
		public static WSItemItemData ListItemItemData;
		public static WSCardType ListCardSupport;
        public static WSTopupHistory ListTopupHistory;
        public static List<WSRoomData.Data> ListRank;
        public static ISFSObject challengeData;

        /// <summary>
        /// Leaves mapInfo, GameMode, CampaignMaxHp, the friend lists, ListFBFriends, the room,
        /// rank, top-up, card-support and challenge fields untouched.
        /// </summary>
        public static void ClearData()
		{
			Username = null;
			Password = null;
			Token = null;
			MyData = null;
            MyClass = 0;
            HeroId = 0;
			CompetitorData = null;
		    myAvatarTexture = null;
            MyUserInfo = null;
            PlayingChapter = 0;
            PlayingLevel = 0;
			ListShopCategory = null;
			ListGemItemData = null;
			ListHeroItemData = null;
			ListItemItemData = null;
		}

	    /// <summary>
	    /// Update or insert by itemType. The first entry with a matching itemType gets the new
	    /// quantity and the method returns; otherwise a new entry is appended. Example: entries
	    /// {3:5}, then a call with (3,9) gives {3:9}, and (4,1) appends {4:1}. Does nothing while
	    /// MyUserInfo is null.
	    /// </summary>
	    public static void UpdateUserItem(int itemType, int quantity)
	    {
	        if (MyUserInfo != null)
	        {
                // Creates a missing list first, so the loop and Add below have something to work
                // on.
                if (MyUserInfo.ListSkillItem == null)
                    MyUserInfo.ListSkillItem = new List<SkillItemData>();
	            foreach (var skillItem in MyUserInfo.ListSkillItem)
	            {
	                if (skillItem.itemType == itemType)
	                {
	                    skillItem.quantity = quantity;
	                    return;
	                }
	            }
	            MyUserInfo.ListSkillItem.Add(new SkillItemData(){itemType = itemType, quantity =quantity});
            } 
        }
    }
}
