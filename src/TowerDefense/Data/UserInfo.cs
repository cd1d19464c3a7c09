/*
 * Player profile read from a server SFSObject: counters and ranks, items, hero souls, heroes and
 * minions split by class, campaign progress per chapter, free items, and tower upgrades by tower
 * type. The constructor parses everything through FromSFFObject, which groups and sorts the lists.
 * The other methods then update those lists in place as items, heroes or map results change. The
 * hero sort order is shared state in mCurrentSortType, which every SortHero call flips.
 */
using TowerDefence.Network;
using TowerDefence.Constant;
using TowerDefence.Entities;
using TowerDefence.Interface;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TowerDefense.Data
{
    public class UserInfo: BaseData
    {
        public int userId;
        public int thirdpartyType;
        public string thirdpartyId;
        public int level;
        public int campaignStars;
        public int gems;
        public int elo;
        public int tier;
        public int pvpRank;
        public int nextLvExp;
        public int exp;
        public int pvpWin;
        public int totalPvPBattle;

        public int bestRank;
        public int bestTier;
        public int bestReward;

        public Dictionary<int, List<TowerTypeUpgrade>> ListTowerUpgrade;
        public List<SkillItemData> ListSkillItem;
        public List<List< UserMapInfo>> ListMapData;
        public List<HeroSoulInfo> ListSoulData;
        public List<List<HeroInfoData>> ListHeroInfo;
        public List<List<MinionInfo>> ListMinionsData; 
        public FreeItemInfo FreeItemInfo;

        /// <summary>
        /// Sort mode used by SortHero: 0 orders heroes by level and 1 by classify. Each SortHero
        /// call flips it after sorting.
        /// </summary>
        private int mCurrentSortType;

        /// <summary>
        /// Parses directly instead of passing the data to the BaseData constructor. It then resets
        /// the sort mode to 0, because the two SortHero calls inside FromSFFObject each leave it at
        /// 1.
        /// </summary>
        public UserInfo(ISFSObject objectData)
        {
            FromSFFObject(objectData);
            mCurrentSortType = 0;
        }

        public override void FromSFFObject(ISFSObject obj)
        {
            userId = obj.GetInt(ParamId.userId);
            thirdpartyType = obj.GetInt(ParamId.thirdPartyType);
            thirdpartyId = obj.GetUtfString(ParamId.thirdPartyId);
            level = obj.GetInt(ParamId.level);
            campaignStars = obj.GetInt(ParamId.campaignStars);
            gems = obj.GetInt(ParamId.userGems);
            elo = obj.GetInt(ParamId.eloPoint);
            exp = obj.GetInt(ParamId.exp);
            nextLvExp = obj.GetInt(ParamId.nextLvExp);
            tier = obj.GetInt(ParamId.tierRank);
            pvpRank = obj.GetInt(ParamId.pvpRank);
            pvpWin = obj.GetInt(ParamId.pvpWin);
            totalPvPBattle = obj.GetInt(ParamId.totalPvPBattle);
            bestRank = obj.GetInt(ParamId.bestRank);
            bestTier = obj.GetInt(ParamId.bestTier);
            bestReward = obj.GetInt(ParamId.bestReward);
            ListSkillItem = GetArrayObject<SkillItemData>(obj.GetSFSArray(ParamId.userItems));
            ListSoulData = GetArrayObject<HeroSoulInfo>(obj.GetSFSArray(ParamId.userSouls));
            ISFSArray userHeroes = obj.GetSFSArray(ParamId.userHeroes);
            // There are two class lists, indexed by classType minus one, so a hero's classType
            // must be 1 or 2 to fall in range.
            ListHeroInfo = new List<List<HeroInfoData>>() {new List<HeroInfoData >(), new List<HeroInfoData >()};
            if (userHeroes != null)
            {
                foreach (ISFSObject data in userHeroes)
                {
                    HeroInfoData hero = new HeroInfoData(data);
                    ListHeroInfo[hero.classType - 1].Add(hero);
                }
            }
            // Both class lists are sorted by level using mode 0. Each call flips the mode to 1,
            // which the constructor then resets.
            SortHero(0,0);
            SortHero(1, 0);

            ISFSArray userMaps = obj.GetSFSArray(ParamId.userMaps);
            // Chapter lists start with two entries and grow as needed. For example, a map in
            // chapter 4 adds lists until there are four and is stored at index 3. Chapters
            // therefore start at 1.
            ListMapData = new List<List<UserMapInfo>>() {new List<UserMapInfo> (), new List<UserMapInfo> ()};
            if (userMaps != null)
            {
                foreach (ISFSObject data in userMaps)
                {
                    UserMapInfo mapInfo = new UserMapInfo(data);
                    while (ListMapData.Count < mapInfo.mapChapter)
                    {
                        ListMapData.Add(new List<UserMapInfo>());
                    }
                    ListMapData[mapInfo.mapChapter - 1].Add(mapInfo);
                }
            }
            // Each chapter list is sorted by mapLevel, ascending.
            SortMap();

            ISFSArray UserMinionsData = obj.GetSFSArray(ParamId.userMinions);
            // Minions use the same two-list layout, indexed by minionClass minus one. Unlike the
            // chapter lists, these lists do not grow, so minionClass must be 1 or 2.
            ListMinionsData = new List<List<MinionInfo>>() { new List<MinionInfo>(), new List<MinionInfo>() };
            if (UserMinionsData != null)
            {
                foreach (ISFSObject data in UserMinionsData)
                {
                    MinionInfo minionsInfo = new MinionInfo(data);
                    ListMinionsData[minionsInfo.minionClass-1].Add(minionsInfo);
                }
            }

            FreeItemInfo = new FreeItemInfo(obj.GetSFSObject(ParamId.freeItem));
            ListTowerUpgrade = new Dictionary<int, List<TowerTypeUpgrade>>();
            ISFSArray userTowerUpgrade = obj.GetSFSArray(ParamId.userTowerUpgrades);
            if (userTowerUpgrade != null)
            {
                foreach (ISFSObject data in userTowerUpgrade)
                {
                    int type = data.GetInt(ParamId.towerType);
                    // Each entry holds a tower type and its upgrade levels as JSON text.
                    // Dictionary.Add throws on a repeated key, so each tower type must appear only
                    // once.
                    ListTowerUpgrade.Add(type, new List<TowerTypeUpgrade>(JsonHelper.GetJsonArray<TowerTypeUpgrade>(data.GetUtfString(ParamId.towerUpgrades))));
                }
            }
        }

        /// <summary>
        /// Sorts every chapter list in place by mapLevel, ascending.
        /// </summary>
        public void SortMap()
        {
            foreach (List<UserMapInfo> mapInfo in ListMapData)
            {
                mapInfo.Sort(delegate(UserMapInfo item1, UserMapInfo item2)
                {
                    return item1.mapLevel.CompareTo(item2.mapLevel);
                });
            }
        }

        /// <summary>
        /// Records a campaign result. It reads ShareData.MyUserInfo's lists and star total but
        /// appends a missing chapter to this instance, so the two agree only when this instance is
        /// ShareData.MyUserInfo. At most one chapter is added, so chapter may be at most one past
        /// the current count. An existing level keeps the higher star count and adds only the gain:
        /// 1 star followed by 3 adds 2. A new level adds all its stars and resorts the chapters.
        /// </summary>
        public void UppdateOrAddNewMap(int chapter, int level, int star)
        {
            if (chapter > ShareData.MyUserInfo.ListMapData.Count)
            {
                ListMapData.Add(new List<UserMapInfo>());
            }
            foreach (UserMapInfo userMapInfo in ShareData.MyUserInfo.ListMapData[chapter-1])
            {
                if (userMapInfo.mapLevel == level)
                {
                    if (userMapInfo.stars < star)
                    {
                        ShareData.MyUserInfo.campaignStars += (star - userMapInfo.stars);
                    }
                    userMapInfo.stars = Math.Max(userMapInfo.stars, star);
                    return;
                }
            }
             var mapInfo = new UserMapInfo() { mapChapter = chapter, mapLevel = level, stars = star };
             ShareData.MyUserInfo.ListMapData[chapter - 1].Add(mapInfo);
             ShareData.MyUserInfo.campaignStars += star;
             SortMap();
        }

        /// <summary>
        /// Counts finished levels as the total number of entries across all chapter lists. For
        /// example, chapters holding 5 and 3 entries give 8.
        /// </summary>
        public int GetLevelFinished()
        {
            int result = 0;
            for (int i = 0; i < ListMapData.Count; i++)
			{
			    result += ListMapData[i].Count;
			}
            return result;
        }

        /// <summary>
        /// Sets the quantity of the matching item, or removes the entry when the quantity is 0. An
        /// item type that is not in the list is ignored rather than added.
        /// </summary>
        public void UpdateItemQuantity(int itemtype, int quantity)
        {
            for (int i = 0; i < ListSkillItem.Count; i++)
            {
                if (ListSkillItem[i].itemType == itemtype)
                {
                    if (quantity == 0)
                    {
                        ListSkillItem.RemoveAt(i);
                        return;
                    }
                    else
                        ListSkillItem[i].quantity = quantity;
                }
            }
        }

        /// <summary>
        /// Returns the first item of that type, or null when none exists.
        /// </summary>
        public SkillItemData GetItemByType(int itemtype)
        {
            for (int i = 0; i < ListSkillItem.Count; i++)
            {
                if (ListSkillItem[i].itemType == itemtype)
                {
                    return ListSkillItem[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Appends heroes to their class lists without sorting or checking for duplicates. A null
        /// or empty list changes nothing.
        /// </summary>
        public void UpdateHero(List<HeroInfoData> newHeros)
        {
            if (newHeros != null && newHeros.Count > 0)
            {
                if (ListHeroInfo == null)
                {
                    ListHeroInfo = new List<List<HeroInfoData>>(){new List<HeroInfoData >(), new List<HeroInfoData >()};
                }
                foreach (HeroInfoData heroInfo in newHeros)
                {
                    ListHeroInfo[heroInfo.classType - 1].Add(heroInfo);
                }
            }
        }

        /// <summary>
        /// Searches both minion classes for a minion whose soldier spec id matches. Returns null
        /// when none is found.
        /// </summary>
        public MinionInfo GetMinionInfoById(int id)
        {
            foreach (List<MinionInfo> listMinion in ListMinionsData)
            {
                foreach (MinionInfo minionInfo in listMinion)
                {
                    if (minionInfo.soldierSpec.soliderSpecId == id)
                    {
                        return minionInfo;
                    }
                }
            }
            return null;
        }

        public HeroInfoData GetHeroInfoById(int heroId)
        {
            foreach (List<HeroInfoData> listHero in ListHeroInfo)
            {
                foreach (HeroInfoData hero in listHero)
                {
                    if (hero.heroId == heroId)
                    {
                        return hero;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// GetHeroInfoById is called once per class list. Remove then drops that hero from
        /// whichever list holds it, and it changes nothing in the other list or when no hero
        /// matches.
        /// </summary>
        public void RemoveHeroInfo(int heroId)
        {
            foreach (List<HeroInfoData> listHero in ListHeroInfo)
            {
                listHero.Remove(GetHeroInfoById(heroId));
            }
        }

        /// <summary>
        /// Replaces a hero with the same heroId in place, keeping its position. Otherwise it
        /// appends the hero to its class list. Neither path resorts the list.
        /// </summary>
        public void AddOrUpdateHeroInfo(HeroInfoData newData)
        {
            foreach (List<HeroInfoData> listHero in ListHeroInfo)
            {
                for (int i = 0; i < listHero.Count; i++)
                {
                    if (listHero[i].heroId == newData.heroId)
                    {
                        listHero[i] = newData;
                        return;
                    }
                }
            }
            ListHeroInfo[newData.classType - 1].Add(newData);
        }

        /// <summary>
        /// True when any hero in either class has training set to 1.
        /// </summary>
        public bool IsTrainingHero()
        {
            foreach (List<HeroInfoData> listHero in ListHeroInfo)
            {
                foreach (HeroInfoData hero in listHero)
                {
                    if (hero.training == 1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the soul entry for the given hero classify. When none exists, it creates and
        /// stores an entry with amount 0, so later calls return that same object.
        /// </summary>
        public HeroSoulInfo GetSoulInfo(int type)
        {
            HeroSoulInfo result;
            foreach (HeroSoulInfo soulInfo in ListSoulData)
            {
                if (soulInfo.heroClassify == type)
                    return soulInfo;
            }
            result = new HeroSoulInfo() { heroClassify = type, amount = 0 };
            ListSoulData.Add(result);
            return result;
        }

        /// <summary>
        /// Sorts one class list; classType here is the 0-based list index, not the 1-based class. A
        /// sortType of 0 or more sets the mode, and the default of -1 reuses the stored mode. Mode
        /// 0 orders by level descending, then by hero type. Mode 1 orders by classify descending,
        /// then hero type, then level descending. Afterwards the mode flips, so repeated calls with
        /// -1 alternate between the two orders.
        /// </summary>
        public void SortHero(int classType, int sortType = -1)
        {
            if (sortType >= 0)
                mCurrentSortType = sortType;
            switch (mCurrentSortType)
            {
                case 0:
                    // ToList builds a new list that replaces the old one. Any reference held to
                    // the previous list does not see the new order.
                    ListHeroInfo[classType] = ListHeroInfo[classType].OrderByDescending(x => x.heroLevel).ThenBy(x => x.heroType).ToList();
                    break;
                case 1:
                     ListHeroInfo[classType] = ListHeroInfo[classType].OrderByDescending(x => x.spec.classify).ThenBy(x=>x.heroType).ThenByDescending(x => x.heroLevel).ToList();
                    break;

            }
            // Flips the mode: 0 becomes 1 and 1 becomes 0.
            mCurrentSortType = (mCurrentSortType + 1) % 2;
            for (int i = 0; i < ListHeroInfo[classType].Count; i++)
            {
                // SiblingIndex records each hero's position in the sorted list, starting at 0 for
                // the first.
                ListHeroInfo[classType][i].SiblingIndex = i;
            }
        }
    }
}
