/*
 * Builds the battle map from MapHelper.mapData and then mirrors a battle whose state arrives as
 * ISFSObject messages, one On... method per message kind. Awake chooses a campaign or PvP adapter
 * from ShareData.GameMode and creates the entity dictionaries. Start builds the map before
 * base.Start and the adapter's StartGame, then wires the footer buttons. OnStartGame must run
 * before most handlers: it fills ShareData.MyData and CompetitorData, and SetPlayerData links them
 * to the header panels that GetPlayerInfoUI searches. Towers and soldiers live in per-owner lists
 * inside two dictionaries, and every lookup by id scans all owners' lists in turn.
 */
using TowerDefence.Network;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using TowerDefense.Data;
using System;
using UnityEngine;
using TowerDefense.Unit;
using DG.Tweening;

// The battle's pools, tower panels and camera, which the scene holds beside this script.
[RequireComponent(typeof(BulletPool), typeof(EffectPool), typeof(UpdatePanelPool))]
[RequireComponent(typeof(CameraScroller))]
public class CampaignScene : BaseScene
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened scene wins; the ActionBtn handler reaches
    /// the adapter through this field rather than through the delegate's own instance.
    /// </summary>
    public static CampaignScene Instance;
    //header
    [Header("Header")]
    public InGamePlayerInfo[] PlayerInfos;
    public MatchInfo GameMatchInfo;
    public HeroInfo MyHeroInfo;

    [Header("Footer")]
    public GameObject AttackBar;
    public GameObject DefenseBar;
    public UIButton ActionBtn;
    public UIButton SettingBtn;
    public UIButton HelpBtn;

    //other
    [Header("Other")]
    public DisableDropZone DropZoneDisable;
    public Transform SoldiersHolder;
    public Transform SpawnMarkHolder;
    public List<MapObstacle> ListObstacles;
    public BaseHero CurrentHero;
    public Camera NguiCamera;
    /// <summary>
    /// Both dictionaries are keyed by owner id, and a list is created the first time that owner
    /// builds or spawns something; lookups and removals search every owner's list, so a caller
    /// never needs to know the owner.
    /// </summary>
    [HideInInspector] public Dictionary<int, List<BaseSoldier>> ListSoldier;
    [HideInInspector] public Dictionary<int, List<BaseTower>> ListTower;
    /// <summary>
    /// Filled by InitBuildPoint and searched by world position when the server reports where a
    /// tower was built.
    /// </summary>
    private List<TWTerrain> ListTerrain;
    private List<GoldMine> ListGoldMines;
    /// <summary>
    /// Chosen in Awake and driven by Start, the Action button, the spawn marks and OnEndGame.
    /// </summary>
    public BaseGameApdater gameAdapter;
    public tdpvp.BaseBattle batleExtension;

    void Awake()
    {
        // Any mode other than campaign falls through to the PvP adapter.
        if (ShareData.GameMode == Const.GAME_MODE_CAMPAIGN)
        {
            gameAdapter = new CampaignGameAdapter();
        }
        else
        {
            gameAdapter = new PvpGameAdapter();
        }
        Instance = this;
        ListTower = new Dictionary<int, List<BaseTower>>();
        ListSoldier = new Dictionary<int, List<BaseSoldier>>();
        // InitObstacle replaces this list with a fresh one during Start.
        ListObstacles = new List<MapObstacle>();
        // The background music stays stopped for as long as this scene exists; OnDestroy starts
        // SoundConst.MUSIC again.
        SoundManager.Instance.StopBgm(3);
    }

    protected override void Start()
    {
        // The map has to exist before the adapter starts the game, because build and spawn
        // messages look up terrain and gold mines by position.
        InitMap();
        base.Start();
        gameAdapter.StartGame();
        EventDelegate.Set(ActionBtn.onClick,
            delegate ()
            {
                // The collider stays disabled until OnAttack switches it back on, so the button
                // cannot send a second attack before the server answers; the first child's
                // visibility flips on every press.
                Instance.gameAdapter.Attack(-1);
                ActionBtn.GetComponent<BoxCollider>().enabled = false;
                GameObject gameObject = ActionBtn.transform.GetChild(0).gameObject;
                gameObject.SetActive(!gameObject.activeSelf);
            });

        EventDelegate.Set(SettingBtn.onClick,
            delegate ()
            {
                DialogManager.Instance.ShowDialog(DialogManager.DialogType.SETTING_DIALOG);
            });
        //init help
        EventDelegate.Set(HelpBtn.onClick,
            delegate ()
            {
                // Tutorial index 1 is the PvP page and 0 is the campaign page, the same indices
                // OnStartGame uses for the first-time tutorial.
                if (ShareData.GameMode == Const.GAME_MODE_PVP)
                {
                    SetShowTutorial(true, 1);
                }
                else
                {
                    SetShowTutorial(true, 0);
                }
            });
    }

    /// <summary>
    /// Each step reads MapHelper.mapData, so the map data must be loaded before Start. Only the
    /// obstacle and water steps check for a missing otherBuildings section.
    /// </summary>
    void InitMap()
    {
        InitBuildPoint();
        InitGoldMine();
        InitObstacle();
        InitTouchCollider();
        InitWaterColldier();
        InitMapBackground();
        InitDecorator();
    }

    private void InitBuildPoint()
    {
        ListTerrain = new List<TWTerrain>();
        GameObject holder = new GameObject("TerrainGroup");
        GameObject leftHolder = new GameObject("PlayerLeft");
        leftHolder.transform.SetParent(holder.transform);
        GameObject rightHolder = new GameObject("PlayerRight");
        rightHolder.transform.SetParent(holder.transform);
        // Player order 0 goes under PlayerLeft and order 1 under PlayerRight, so buildPoints must
        // hold at least two entries.
        for (int playerOrder = 0; playerOrder < 2; playerOrder++)
        {
            BuildPoints data = MapHelper.mapData.buildPoints.buildPoints[playerOrder];
            foreach (Vector2 position in data.points)
            {
                TWTerrain terrain = ((GameObject)UnityEngine.Object.Instantiate(ResourceManager.GetInGameAsset(ResourceManager.TERRAIN))).GetComponent<TWTerrain>();
                // Each terrain stores the order of the side it belongs to; gold mines below are
                // grouped by side only through their parent.
                terrain.playerOrder = playerOrder;
                terrain.transform.SetParent(playerOrder == 0 ? leftHolder.transform : rightHolder.transform);
                terrain.transform.position = position;
                ListTerrain.Add(terrain);
            }
        }
    }

    private void InitGoldMine()
    {
        ListGoldMines = new List<GoldMine>();
        GameObject holder = new GameObject("GoldMineGroup");
        GameObject leftHolder = new GameObject("PlayerLeft");
        leftHolder.transform.SetParent(holder.transform);
        GameObject rightHolder = new GameObject("PlayerRight");
        rightHolder.transform.SetParent(holder.transform);
        for (int playerOrder = 0; playerOrder < 2; playerOrder++)
        {
            // Gold mines are read from the same BuildPoints shape as terrain, again one entry per
            // player order.
            BuildPoints data = MapHelper.mapData.otherBuildings.goldMines[playerOrder];
            foreach (Vector2 position in data.points)
            {
                GoldMine goldMine = ((GameObject)UnityEngine.Object.Instantiate(ResourceManager.GetInGameAsset(ResourceManager.GOLD_MINE))).GetComponent<GoldMine>();
                goldMine.transform.SetParent(playerOrder == 0 ? leftHolder.transform : rightHolder.transform);
                goldMine.transform.position = position;
                ListGoldMines.Add(goldMine);
            }
        }
    }

    private void InitObstacle()
    {
        ListObstacles = new List<MapObstacle>();
        // A map without obstacles leaves the list empty instead of failing.
        if (MapHelper.mapData.otherBuildings != null && MapHelper.mapData.otherBuildings.obstacles != null
            && MapHelper.mapData.otherBuildings.obstacles.Length > 0)
        {
            foreach (MapObstacle data in MapHelper.mapData.otherBuildings.obstacles)
            {
                ListObstacles.Add(data);
            }
        }
    }

    private void InitWaterColldier()
    {
        // The water trigger is optional, while the path trigger in InitTouchCollider is assumed to
        // be present.
        if (MapHelper.mapData.otherBuildings != null && MapHelper.mapData.otherBuildings.waterPathCollider != null)
        {
            GameObject TouchPathTrigger = new GameObject("WaterTouchPathTrigger");
            TouchPathTrigger.transform.position = MapHelper.mapData.otherBuildings.waterPathCollider.position;
            TouchPathTrigger.AddComponent<PolygonCollider2D>();
            TouchPathTrigger.GetComponent<PolygonCollider2D>().points = MapHelper.mapData.otherBuildings.waterPathCollider.points;
            // Unity throws if a tag is set that the project's tag list does not define, so this
            // tag and TouchPathTrigger must both exist there.
            TouchPathTrigger.tag = "WaterTouchPathTrigger";
        }
    }

    private void InitTouchCollider()
    {
        GameObject TouchPathTrigger = new GameObject("TouchPathTrigger");
        TouchPathTrigger.transform.position = MapHelper.mapData.pathCollider.position;
        TouchPathTrigger.AddComponent<PolygonCollider2D>();
        // Polygon points are local to the trigger's transform, which is why the position is set
        // first from the same map entry.
        TouchPathTrigger.GetComponent<PolygonCollider2D>().points = MapHelper.mapData.pathCollider.points;
        TouchPathTrigger.tag = "TouchPathTrigger";
    }

    private void InitMapBackground()
    {
        GameObject holder = new GameObject("MapBackground");
        foreach (SpriteData data in MapHelper.mapData.mapBackground.sprites)
        {
            GameObject sprite = new GameObject("Background" + data.position.x);
            sprite.AddComponent<SpriteRenderer>().sprite = ResourceManager.GetSpriteFromAsset(data.name);
            sprite.transform.SetParent(holder.transform);
            // Every background sprite goes on the fixed Background layer, whereas decorators take
            // their layer and order from each sprite's data.
            sprite.GetComponent<SpriteRenderer>().sortingLayerName = "Background";
            sprite.transform.position = data.position;
            sprite.transform.localScale = data.scale;
            sprite.transform.eulerAngles = data.rotate;
        }
    }

    private void InitDecorator()
    {
        GameObject holder = new GameObject("DecoratorGroup");
        foreach (SpriteData data in MapHelper.mapData.decorator.sprites)
        {
            GameObject sprite = new GameObject(data.name + data.position.x);
            sprite.AddComponent<SpriteRenderer>().sprite = ResourceManager.GetSpriteFromAsset(data.name);
            sprite.transform.SetParent(holder.transform);
            sprite.GetComponent<SpriteRenderer>().sortingLayerName = data.sortingLayer;
            sprite.GetComponent<SpriteRenderer>().sortingOrder = data.orderInLayer;
            sprite.transform.position = data.position;
            sprite.transform.localScale = data.scale;
            sprite.transform.eulerAngles = data.rotate;
        }
    }

    private void InitBattleState()
    {
        // The attacking player sees the Action button and the attack bar; the defender sees only
        // the defense bar.
        ActionBtn.gameObject.SetActive(ShareData.MyData.IsAttackPlayer);
        AttackBar.SetActive(ShareData.MyData.IsAttackPlayer);
        DefenseBar.SetActive(!ShareData.MyData.IsAttackPlayer);
        SettingBtn.gameObject.SetActive(true);
        // The settings button jumps to the position of its own child 1 for an attacker and child 0
        // for a defender, so it needs at least two children placed in the scene.
        SettingBtn.transform.position = ShareData.MyData.IsAttackPlayer ? SettingBtn.transform.GetChild(1).position : SettingBtn.transform.GetChild(0).position;
        UpdateTroopAmountInfo();
    }

    private void SetPlayerData()
    {
        // PlayerInfos is indexed by PlayerOrder, so it needs entries for orders 0 and 1 even in
        // campaign, where the opponent's panel is hidden but still receives its data.
        PlayerInfos[ShareData.MyData.PlayerOrder].CurrentPlayerData = ShareData.MyData;
        MyDebug.Log("Start game ===== My id = " + ShareData.MyData.PlayerId + " and oppenent id = " + ShareData.CompetitorData.PlayerId);
        PlayerInfos[ShareData.CompetitorData.PlayerOrder].CurrentPlayerData = ShareData.CompetitorData;
        // Only the opponent's coin display is hidden, by turning off the parent of its coin label.
        PlayerInfos[ShareData.CompetitorData.PlayerOrder].CoinLbl.transform.parent.gameObject.SetActive(false);
    }

    private void SetTeamSide(bool isLeft)
    {
        // isLeft is true when the local player has order 0, matching the PlayerLeft holders built
        // in InitMap.
        Camera.main.GetComponent<CameraScroller>().SetSide(isLeft);
    }

    /// <summary>
    /// Empty override: a back press does nothing while this scene is shown.
    /// </summary>
    protected override void OnPressBack()
    {
    }

    public void UpdateTroopAmountInfo()
    {
        // Both labels are refreshed together; GetPlayerInfoUI gives null for a player whose panel
        // has no matching CurrentPlayerData, so this must run after SetPlayerData.
        GetPlayerInfoUI(ShareData.MyData.PlayerId).TroopLbl.text = GetTroopAmountInfo(ShareData.MyData.PlayerId);
        GetPlayerInfoUI(ShareData.CompetitorData.PlayerId).TroopLbl.text = GetTroopAmountInfo(ShareData.CompetitorData.PlayerId);
    }

    /// <summary>
    /// Sums over every tower the player owns, gold mines included. For example, towers holding 3 of
    /// 5 and 2 of 4 soldiers give "5/9"; a player with no entry gives "0/0".
    /// </summary>
    string GetTroopAmountInfo(int playerId)
    {
        int currentAmount = 0;
        int maxAmount = 0;
        if (ListTower.ContainsKey(playerId))
        {
            foreach (BaseTower tower in ListTower[playerId])
            {
                currentAmount += tower.GetCurrentTroopAmount();
                maxAmount += tower.TowerData.LimitSoldiers;
            }
        }
        return currentAmount + "/" + maxAmount;
    }

    TWTerrain GetTerrainFromPosition(Vector3 terrainPos)
    {
        foreach (TWTerrain terrain in ListTerrain)
        {
            // Positions match within 0.1 units, which absorbs float drift from the network; the
            // first match wins, and null comes back when nothing is that close.
            if (Vector3.Distance(terrain.transform.position, terrainPos) < 0.1f)
            {
                return terrain;
            }
        }
        return null;
    }

    GoldMine GetGoldMineFromPosition(Vector3 goldMinePosition)
    {
        foreach (GoldMine goldMine in ListGoldMines)
        {
            if (Vector3.Distance(goldMine.transform.position, goldMinePosition) < 0.1f)
            {
                return goldMine;
            }
        }
        return null;
    }

    public AliveObject GetAliveObject(int id)
    {
        // Towers are searched before soldiers, so if a tower and a soldier shared an id the tower
        // would be returned.
        AliveObject alive = GetTower(id);
        if (alive == null)
        {
            alive = GetSoldier(id);
        }
        return alive;
    }

    public BaseSoldier GetSoldier(int id)
    {
        foreach (List<BaseSoldier> player in ListSoldier.Values)
        {
            foreach (BaseSoldier soldier in player)
            {
                if (soldier.Id == id)
                {
                    return soldier;
                }
            }
        }
        return null;
    }

    public void RemoveSoldierFromList(BaseSoldier soldier)
    {
        foreach (List<BaseSoldier> player in ListSoldier.Values)
        {
            // Remove is a no-op for lists that don't hold the soldier, so clearing it from every
            // owner needs no owner id.
            player.Remove(soldier);
        }
        UpdateTroopAmountInfo();
    }

    public BaseTower GetTower(int id)
    {
        foreach (List<BaseTower> player in ListTower.Values)
        {
            foreach (BaseTower tower in player)
            {
                if (tower.TowerData.Id == id)
                {
                    return tower;
                }
            }
        }
        return null;
    }

    public void RemoveTowerFromList(BaseTower tower)
    {
        foreach (List<BaseTower> player in ListTower.Values)
        {
            player.Remove(tower);
        }
        UpdateTroopAmountInfo();
    }

    public InGamePlayerInfo GetPlayerInfoUI(int playerId)
    {
        foreach (InGamePlayerInfo playerInfo in PlayerInfos)
        {
            // Panels without player data are skipped, so this only works after SetPlayerData has
            // run.
            if (playerInfo.CurrentPlayerData != null && playerInfo.CurrentPlayerData.PlayerId == playerId)
            {
                return playerInfo;
            }
        }
        return null;
    }

    public void OnStartGame(ISFSObject param)
    {
        // The battle time is used only for the PvP countdown; campaign matches just switch the
        // match display mode.
        float battleTime = param.GetFloat(ParamId.gameTime);
        MyDebug.Log("Time Battle " + battleTime);

        if (ShareData.GameMode == Const.GAME_MODE_PVP)
        {
            GameMatchInfo.SetMode(true);
            GameMatchInfo.StartCount(battleTime);
            // The flag is stored before the tutorial is shown, so each tutorial appears at most
            // once per saved setting, and the Help button can show it again.
            if (!GameSetting.Instance.CheckShowedTutorial(Const.TUTORIAL_PVP_BATTLE))
            {
                GameSetting.Instance.SetShowedTutorial(Const.TUTORIAL_PVP_BATTLE);
                SetShowTutorial(true, 1);
            }
        }
        else
        {
            GameMatchInfo.SetMode(false);
            if (!GameSetting.Instance.CheckShowedTutorial(Const.TUTORIAL_CAMPAIGN))
            {
                GameSetting.Instance.SetShowedTutorial(Const.TUTORIAL_CAMPAIGN);
                SetShowTutorial(true, 0);
            }
        }
        //my and oppenent data
        ISFSArray players = param.GetSFSArray(ParamId.players);
        foreach (ISFSObject player in (System.Collections.IEnumerable)players)
        {
            PlayerData data = new PlayerData(player);
            // The entry whose id equals the connected user's id becomes MyData; any other entry
            // becomes CompetitorData, so with more than two entries the last one wins.
            if (data.PlayerId == NetworkConnector.Instance.SfsServices.MySelf.PlayerId)
            {
                ShareData.MyData = data;
            }
            else
            {
                ShareData.CompetitorData = data;
            }
        }

        if (ShareData.GameMode != Const.GAME_MODE_PVP)
        {
            // In campaign the panel at the other order is hidden: a local order of 0 hides panel
            // 1, and 1 hides panel 0.
            PlayerInfos[1 - ShareData.MyData.PlayerOrder].gameObject.SetActive(false);
        }
        SetPlayerData();
        InitBattleState();
        SetTeamSide(ShareData.MyData.PlayerOrder == 0);
    }

    public void OnGetWaveInfo(ISFSObject param)
    {
        GameMatchInfo.SetWave();
        SoundManager.Instance.PlayOneShotSe(SoundConst.UI_NEW_WAVE);
        //hien thi spawn point
        float time = param.GetFloat(ParamId.waveDelay);
        ISFSArray points = param.GetSFSArray(ParamId.waveData);
        // One countdown mark is added under SpawnMarkHolder for each spawn point in the wave data,
        // and all of them use the same wave delay.
        for (int i = 0; i < points.Size(); i++)
        {
            ISFSObject point = points.GetSFSObject(i);
            Vector3 position = BaseData.GetVector3(point);
            SpawnMark mark = NGUITools.AddChild(SpawnMarkHolder.gameObject, ResourceManager.GetInGameAsset(ResourceManager.SPAWN_MARK) as GameObject).
                GetComponent<SpawnMark>();
            mark.StartCount(time);
            mark.SetPosition(position);
            // Clicking any mark starts the wave once and destroys every mark in the holder,
            // including those from earlier waves still lying there.
            mark.OnClickAction = delegate ()
            {
                gameAdapter.StartWave();
                foreach (Transform child in SpawnMarkHolder)
                {
                    UnityEngine.Object.Destroy(child.gameObject);
                }
            }; 
        }
    }

    public void OnUpdateData(ISFSObject param)
    {
        ISFSArray soldiers = param.GetSFSArray(ParamId.soldiers);
        for (int i = 0; i < soldiers.Size(); i++)
        {
            ISFSObject s = soldiers.GetSFSObject(i);
            int entityId = s.GetInt(ParamId.entityId);
            int hp = s.GetInt(ParamId.hp);
            ISFSArray affects = s.GetSFSArray(ParamId.affect);
            // Entries can name towers as well as soldiers, because GetAliveObject searches both;
            // ids that are no longer known are skipped.
            AliveObject soldier = GetAliveObject(entityId);
            if (soldier != null)
            {
                // The server sends absolute hp, not damage, and the affect list is applied after
                // the hp update.
                soldier.GetHit(hp);
                soldier.ProcessAffect(affects);
            }
        }

        ISFSArray players = param.GetSFSArray(ParamId.players);
        foreach (ISFSObject player in (System.Collections.IEnumerable)players)
        {
            PlayerData data = new PlayerData(player);
            // The result of GetPlayerInfoUI is used without a null check, so each player id here
            // must already belong to a header panel.
            GetPlayerInfoUI(data.PlayerId).UpdateCoinAndLive(data.Coin, data.HP);
        }
        // Runs after the coin values are updated so that the upgrade panels check affordability
        // against the new amounts.
        UpdatePanelPool.Instance.CheckMoneyForAllPanel();
    }

    public void OnUpdatePosition(ISFSObject param)
    {
        ISFSArray soldiers = param.GetSFSArray(ParamId.soldiers);
        for (int i = 0; i < soldiers.Size(); i++)
        {
            ISFSObject s = soldiers.GetSFSObject(i);
            int entityId = s.GetInt(ParamId.entityId);
            float moveSpeed = s.GetFloat(ParamId.moveSpeed);
            BaseSoldier soldier = GetSoldier(entityId);
            if (soldier != null)
            {
                soldier.OnMove(s);
                // The server's speed replaces the soldier's own value on every position update.
                soldier.SoldierSpec.moveSpeed = moveSpeed;
            }
        }
    }

    public void OnUsetItem(ISFSObject param)
    {
        int itemType = param.GetInt(ParamId.itemType);
        Vector3 position = BaseData.GetVector3(param);
        SkillItem.PlaySkill(itemType, position);
        // Only the defense bar's shop greys out the item here; the campaign variant below only
        // records the new item count.
        DefenseBar.GetComponent<ShopItemInGame>().DisableItem(itemType);
    }

    public void OnUsetItemCampaign(ISFSObject param)
    {
        int itemType = param.GetInt(ParamId.itemType);
        int quantity = param.GetInt(ParamId.itemQuantity);
        ShareData.MyUserInfo.UpdateItemQuantity(itemType, quantity);
    }

    public void OnBuildTower(ISFSObject param)
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_BUILDING);
        TowerData data = new TowerData(param);
        // The owner's list is created on that owner's first build.
        if (!ListTower.ContainsKey(data.OwnerId))
        {
            ListTower.Add(data.OwnerId, new List<BaseTower>());
        }

        MyDebug.Log("Build tower type =" + data.Type + " id = " + data.Id);
        // Type 9 takes the gold-mine branch: an existing mine found by position gets the data and
        // level instead of a new tower being built, and the troop label is not refreshed, although
        // the mine's troop figures count in later refreshes.
        if (data.Type == 9)
        {
            GoldMine goldMine = GetGoldMineFromPosition(data.BuildPos);
            goldMine.TowerData = data;
            goldMine.SetLevel(data.TowerSpec.level);
            ListTower[data.OwnerId].Add(goldMine);
        }
        else
        {
            // The terrain lookup must find a spot within 0.1 units of BuildPos, since the result
            // is used without a null check.
            ListTower[data.OwnerId].Add(GetTerrainFromPosition(data.BuildPos).AddTower(data));
            UpdateTroopAmountInfo();
        }
    }

    public void OnUpgradeTower(ISFSObject param)
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_UPGRADE);
        TowerData data = new TowerData(param);
        // The tower is assumed known; an unknown id would make the next line fail.
        BaseTower tower = GetTower(data.Id);
        tower.UpdateTower(data);
    }

    public void OnSellTower(ISFSObject param)
    {
        SoundManager.Instance.PlayOneShotSe(SoundConst.TOWER_SELL);
        int towerId = param.GetInt(ParamId.entityId);
        BaseTower tower = GetTower(towerId);
        if (tower != null)
        {
            // RemoveTower is called on the tower itself; this handler does not take it out of
            // ListTower.
            tower.RemoveTower();
        }
    }

    public void OnChangeTowerCamp(ISFSObject param)
    {
        int towerId = param.GetInt(ParamId.entityId);
        // The rally point comes as separate x and y values; z is forced to 0 for the 2D map.
        Vector3 rallyPoint = new Vector3(param.GetFloat(ParamId.campx), param.GetFloat(ParamId.campy), 0);
        BaseTower tower = GetTower(towerId);
        tower.SetRallyPoint(rallyPoint);
    }

    public void OnTowerAttack(ISFSObject param)
    {
        BulletData bulletData = new BulletData(param);
        BaseTower tower = GetTower(bulletData.EntityId);
        if (tower != null)
        {
            tower.ShootTarget(bulletData);
        }
    }

    public void OnCreateSoldier(ISFSObject param)
    {
        // The message-level owner id sets PlayerId and picks the dictionary list, while each
        // soldier's own ownerId field goes into OwnerId, so the two can differ.
        int ownerId = param.GetInt(ParamId.ownerId);
        ISFSArray soldiers = param.GetSFSArray(ParamId.soldiers);
        foreach (ISFSObject soldier in (System.Collections.IEnumerable)soldiers)
        {
            Vector3 pos = BaseData.GetVector3(soldier);
            SoliderSpecification soldierSpec = new SoliderSpecification(soldier.GetSFSObject(ParamId.soldierSpec));
            MyDebug.Log("Create " + soldierSpec.prefabUrl + " ownerid=" + soldier.GetInt(ParamId.ownerId));
            // The prefab is loaded from PathSoldier plus the spec's prefabUrl plus ".prefab".
            BaseSoldier newSoldier = UnityEngine.Object.Instantiate<GameObject>(ResourceManager.GetInGameAsset(ResourceManager.PathSoldier + soldierSpec.prefabUrl + ".prefab") as GameObject).GetComponent<BaseSoldier>();
            newSoldier.OwnerId = soldier.GetInt(ParamId.ownerId);
            newSoldier.Id = soldier.GetInt(ParamId.entityId);
            newSoldier.PlayerId = ownerId;
            newSoldier.transform.SetParent(SoldiersHolder);
            newSoldier.TranslateTo(pos);
            newSoldier.UpdateSoldier(soldierSpec);

            // Soldiers other than TWISTER start invisible and fade in behind the pooled appear
            // effect; the hero setup below sits inside this branch too, so it never runs for a
            // TWISTER.
            if (newSoldier.MyType != BaseSoldier.SoldierType.TWISTER)
            {
                newSoldier.SetAlpha(0);
                GameObject appearEffect = EffectPool.Instance.GetEffect(ResourceManager.APPEAR);
                appearEffect.transform.position = newSoldier.transform.position;
                Sequence s = DOTween.Sequence();
                // The wait equals the length of the effect's current animator state read now, then
                // the effect is hidden and the soldier shown, unless something has already raised
                // its alpha.
                AnimatorStateInfo state = appearEffect.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
                s.AppendInterval(state.length).AppendCallback(delegate ()
                {
                    appearEffect.SetActive(false);
                    if (newSoldier.GetAlpha() <= 0)
                    {
                        newSoldier.SetAlpha(1);
                    }
                });
                //init hero
                if (soldierSpec.soliderType == 7 && ownerId == ShareData.MyData.PlayerId)
                {
                    MyHeroInfo.gameObject.SetActive(!ShareData.MyData.IsAttackPlayer);
                    CurrentHero = newSoldier.GetComponent<BaseHero>();
                    CurrentHero.OnHpChange = (hp) =>
                    {
                        MyHeroInfo.OnHpChange(hp);
                    };
                    // The hero art name is "HeroWithBar" followed by the DefensePanel.HeroType
                    // enum name of the spec id.
                    MyHeroInfo.ResetHero("HeroWithBar" + ((DefensePanel.HeroType)soldierSpec.soliderSpecId).ToString(), soldierSpec.level, newSoldier.SoldierSpec.spawn);
                }
            }
            if (!ListSoldier.ContainsKey(ownerId))
            {
                ListSoldier.Add(ownerId, new List<BaseSoldier>());
            }
            ListSoldier[ownerId].Add(newSoldier);
        }
        // One label refresh covers the whole batch of created soldiers.
        UpdateTroopAmountInfo();
    }

    public void OnAttack(ISFSObject param)
    {
        // Re-enables the Action button that its click handler disabled.
        ActionBtn.GetComponent<BoxCollider>().enabled = true;

        ISFSArray soldiers = param.GetSFSArray(ParamId.soldiers);
        if (soldiers != null)
        {
            foreach (ISFSObject s in (System.Collections.IEnumerable)soldiers)
            {
                int entityId = s.GetInt(ParamId.entityId);
                int pathId = s.GetInt(ParamId.pathId);
                int nextPointId = s.GetInt(ParamId.nextPointId);
                BaseSoldier soldier = GetSoldier(entityId);
                if (soldier != null)
                {
                    // pathId packs a path group and an index: 305 gives group 3 (305 / 100) and
                    // index 5 (305 % 100); moveRevert goes with them to MapHelper.GetListPath, and
                    // the soldier resumes from nextPointId.
                    soldier.SetPath(MapHelper.GetListPath(Mathf.FloorToInt(pathId / 100), 
                        pathId % 100, s.GetBool(ParamId.moveRevert)));
                    soldier.MovePathFromIndex(nextPointId);
                }
            }
        }
    }

    public void OnMoveToAttackTarget(ISFSObject param)
    {
        MyDebug.Log("OnMoveToAttackTarget");
        int entityId = param.GetInt(ParamId.entityId);
        int targetId = param.GetInt(ParamId.targetId);
        BaseSoldier soldier = GetSoldier(entityId);
        if (soldier != null)
            soldier.BlockTarget(GetAliveObject(targetId));
    }

    public void OnSummonMonster(ISFSObject param)
    {
        int itemType = param.GetInt(ParamId.soliderSpecId);
        float duration = param.GetFloat(ParamId.duration);
        Debug.Log("OnSummonMonster " + itemType + "  " + duration);
        // The AttackBar is active only for the attacking player, as set in InitBattleState, so
        // only the attacker's shop shows the cooldown.
        if (AttackBar.activeSelf)
        {
            AttackBar.GetComponent<ShopItemInGame>().CountdownItem(itemType, duration);
        }
    }

    public void OnSoldierMoveOn(ISFSObject param)
    {
        int entityId = param.GetInt(ParamId.entityId);
        BaseSoldier soldier = GetSoldier(entityId);
        if (soldier != null)
        {
            soldier.TranslateTo(BaseData.GetVector3(param));
            // An inactive soldier is shown again with a pooled appear effect that hides itself
            // after its current animation length.
            if (!soldier.gameObject.activeSelf)
            {
                soldier.gameObject.SetActive(true);
                GameObject appearEffect = EffectPool.Instance.GetEffect(ResourceManager.APPEAR);
                Sequence s = DOTween.Sequence();
                s.AppendInterval(appearEffect.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length).AppendCallback(delegate ()
                {
                    appearEffect.SetActive(false);
                });
                appearEffect.transform.position = soldier.transform.position;
            }
            int pathId = param.GetInt(ParamId.pathId);
            // A negative pathId means the soldier keeps its current path and is only moved.
            if (pathId >= 0)
            {
                soldier.SetPath(MapHelper.GetListPath(Mathf.FloorToInt(pathId / 100), 
                    pathId % 100, param.GetBool(ParamId.moveRevert)));
                soldier.MovePathFromIndex(param.GetInt(ParamId.nextPointId));
            }
            // Freeze effects are cleared after every move-on, whether or not a new path was given.
            soldier.RemoveAllFreezeAffectt();
        }
    }

    public void OnSoldierPlaySkill(ISFSObject param)
    {
        BulletData bulletData = new BulletData(param);
        BaseSoldier soldier = GetSoldier(bulletData.EntityId);
        if (soldier != null)
        {
            soldier.PlaySkill(bulletData);
        }
    }

    public void OnSoldierAttack(ISFSObject param)
    {
        int entityId = param.GetInt(ParamId.entityId);
        BaseSoldier soldier = GetSoldier(entityId);
        if (soldier != null)
        {
            MyDebug.Log(ParamId.entityId + " start attack");
        }
    }

    public void OnHeroLevelUp(ISFSObject param)
    {
        int entityId = param.GetInt(ParamId.entityId);
        BaseSoldier soldier = GetSoldier(entityId);
        if (soldier != null)
        {
            // The soldier's level rises only when it is still on the field, but the stored hero
            // data and the hero panel's level are updated either way.
            soldier.LevelUp();
        }
        HeroInfoData data = new HeroInfoData(param.GetSFSObject(ParamId.userHeroes));
        ShareData.MyUserInfo.AddOrUpdateHeroInfo(data);
        MyHeroInfo.SetLevel(data.heroLevel);
    }

    public void OnEndGame(ISFSObject param)
    {
        gameAdapter.EndGame(param);
    }

    public void OnCompleteCampaign(ISFSObject param)
    {
        //update hero
        if (param.ContainsKey(ParamId.userHeroes))
        {
            HeroInfoData data = new HeroInfoData(param.GetSFSObject(ParamId.userHeroes));
            ShareData.MyUserInfo.AddOrUpdateHeroInfo(data);
        }
        // The dialog receives these four values in this order: exp, addExp, level, nextLvExp.
        List<int> exps = new List<int>()
        {
            param.GetInt(ParamId.exp),
            param.GetInt(ParamId.addExp),
            param.GetInt(ParamId.level),
            param.GetInt(ParamId.nextLvExp)
        };
        int battleStar = 0;
        // Without a star count the stars stay 0 and the saved progress for the chapter and level
        // is not changed.
        if (param.ContainsKey(ParamId.battleStar))
        {
            battleStar = param.GetInt(ParamId.battleStar);
            ShareData.MyUserInfo.UppdateOrAddNewMap(ShareData.PlayingChapter, ShareData.PlayingLevel, battleStar);
        }
        MinionInfo unlockMinion = null;

        if (param.ContainsKey(ParamId.unlockMinion))
        {
            unlockMinion = new MinionInfo(param.GetSFSObject(ParamId.unlockMinion));
            // minionClass is 1-based: class 1 goes to the front of list index 0.
            ShareData.MyUserInfo.ListMinionsData[unlockMinion.minionClass - 1].Insert(0, unlockMinion);
        }
        EndgameDialog dialog = (EndgameDialog)DialogManager.Instance.ShowDialog(DialogManager.DialogType.ENDGAME_DIALOG);
        // The dialog gets the campaign's maximum HP and the local player's HP as last received in
        // OnStartGame's player data.
        dialog.SetCampaignData(false, battleStar, ShareData.CampaignMaxHp, ShareData.MyData.HP, unlockMinion, exps);
        SoundManager.Instance.PlayOneShotSe(SoundConst.UI_QUEST_COMPLETED);
    }

    public void OnGameWaiting(ISFSObject param)
    {
        var data = new SFSObject();
        data.PutInt(ParamId.heroId, ShareData.HeroId);
        data.PutInt(ParamId.playerClass, ShareData.MyClass);
        // Replies with the chosen hero id and player class as an extension request to the last
        // joined room.
        NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest("pR", data, NetworkConnector.Instance.SfsServices.LastJoinedRoom));
    }

    private void OnDestroy()
    {
        // Restarts the main music that Awake stopped.
        SoundManager.Instance.PlayBgm(SoundConst.MUSIC);
    }
}
