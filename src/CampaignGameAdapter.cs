/*
 * Campaign-mode game adapter. It packs each player action into an SFSObject and broadcasts it
 * through EventManager under a server command code, tagged with the local player's id. Surrender
 * and item use also notify CampaignNetworkHandler. EndGame reads the result object and either
 * shows the failure dialog or reports campaign completion through that handler. Creep dropping
 * does nothing in this mode.
 */
using Sfs2X.Entities.Data;
using TowerDefence.Network;
using TowerDefense.Config;
using TowerDefense.Data;
using TowerDefense.Unit;
using UnityEngine;

public class CampaignGameAdapter : BaseGameApdater
{
    #region Override methods
    public override void Attack(int towerId)
    {
        ISFSObject param = new SFSObject();
        // Towers and heroes are both identified by the entityId key, so callers pass an entity id,
        // not a tower type.
        param.PutInt(ParamId.entityId, towerId);

        // The event codes are the server's command strings, keys that the listeners must match
        // exactly, so changing one here breaks that action without any compile error.
        EventManager.Broadcast(SFCommand.ATTACK_CMD, NetworkConnector.MyPlayerId, param);
    }

    public override void BuildTower(int type, UnityEngine.Vector3 buildPos)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.towerType, type);
        param.PutFloat(ParamId.xPos, buildPos.x);
        param.PutFloat(ParamId.yPos, buildPos.y);

        EventManager.Broadcast(SFCommand.BUILD_TOWER, NetworkConnector.MyPlayerId, param);
    }

    /// <summary>
    /// This body is empty, so a HeroItem drop in campaign mode produces no action.
    /// </summary>
    public override void DropCreep(int type, UnityEngine.Vector3 dropPos)
    {
    }

    public override void EndGame(ISFSObject data)
    {
        // Both reads use the sub-object keyed by the local player id as a string. For player 12,
        // the result must carry an entry "12" holding isLose and baseHp.
        bool isLose = data.GetSFSObject(ShareData.MyData.PlayerId.ToString()).GetBool(ParamId.isLose);
        ISFSObject playerData = data.GetSFSObject(ShareData.MyData.PlayerId.ToString());

        // This is stored before the branch, so the max HP is updated whether the player won or
        // lost.
        ShareData.CampaignMaxHp = playerData.GetInt(ParamId.baseHp);

        if (isLose)
        {
            EndgameDialog dial = (EndgameDialog)DialogManager.Instance.ShowDialog(DialogManager.DialogType.ENDGAME_DIALOG);
            // On a loss the dialog receives zero as its second value, then the new max HP and the
            // player's current HP.
            dial.SetCampaignData(true, 0, ShareData.CampaignMaxHp, ShareData.MyData.HP);
            SoundManager.Instance.PlayOneShotSe(SoundConst.UI_QUEST_FAILED);
        }
        else
        {
            // A win shows no dialog here. Completion is reported with the remaining HP and the
            // chapter, level and hero being played.
            CampaignNetworkHandler.Instance.CompleteCampaign(ShareData.MyData.HP, ShareData.PlayingChapter, ShareData.PlayingLevel, ShareData.HeroId);
        }
    }

    public override void MoveHero(int heroId, Vector3 targetPos)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.entityId, heroId);
        param.PutFloat(ParamId.xPos, targetPos.x);
        param.PutFloat(ParamId.yPos, targetPos.y);

        EventManager.Broadcast(SFCommand.MOVE_HERO, NetworkConnector.MyPlayerId, param);
    }

    public override void SellTower(int towerId)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.entityId, towerId);

        EventManager.Broadcast(SFCommand.SELL_TOWER, NetworkConnector.MyPlayerId, param);
    }

    public override void SetRallyPoint(int towerId, UnityEngine.Vector3 rallyPoint)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.entityId, towerId);
        // The rally point uses the campx and campy keys instead of xPos and yPos, so TOWER_CAMP
        // listeners must read those names.
        param.PutFloat(ParamId.campx, rallyPoint.x);
        param.PutFloat(ParamId.campy, rallyPoint.y);

        EventManager.Broadcast(SFCommand.TOWER_CAMP, NetworkConnector.MyPlayerId, param);
    }

    public override void StartGame()
    {
        ShareData.GameMode = Const.GAME_MODE_CAMPAIGN;
        // Each call adds another BattleCampaignExtension component and points the scene's
        // reference at the newest one.
        CampaignScene.Instance.batleExtension = CampaignScene.Instance.gameObject.AddComponent<tdpvp.BattleCampaignExtension>();
    }

    public override void StartWave()
    {
        // Wave start and surrender carry no parameters, so the payload broadcast is null.
        EventManager.Broadcast(SFCommand.START_WAVE, NetworkConnector.MyPlayerId, null);
    }

    public override void Surrender()
    {
        EventManager.Broadcast(SFCommand.PLAYER_SURRENDER, NetworkConnector.MyPlayerId, null);
        CampaignNetworkHandler.Instance.Surrender();
    }

    public override void UnFreezeTower(int towerId)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.entityId, towerId);
        EventManager.Broadcast(SFCommand.UNFROZEN_TOWER, NetworkConnector.MyPlayerId, param);
    }

    public override void UpgradeSkillTower(int towerId, string skillName)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.entityId, towerId);
        param.PutUtfString(ParamId.name, skillName);
        EventManager.Broadcast(SFCommand.LEVEL_UP_SKILL_TOWER, NetworkConnector.MyPlayerId, param);
    }

    public override void UpgradeTower(int id, int level, int subLevel)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.entityId, id);
        param.PutInt(ParamId.level, level);
        param.PutInt(ParamId.towerSupLevel, subLevel);
        EventManager.Broadcast(SFCommand.LEVELUP_TOWER, NetworkConnector.MyPlayerId, param);
    }

    public override void UseItem(int itemType, Vector3 targetPos)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.itemType, itemType);
        param.PutFloat(ParamId.xPos, targetPos.x);
        param.PutFloat(ParamId.yPos, targetPos.y);
        EventManager.Broadcast(SFCommand.USE_ITEM, NetworkConnector.MyPlayerId, param);
        // The handler receives only the item type; the target position goes out only with the
        // broadcast.
        CampaignNetworkHandler.Instance.UseItemCampaign(itemType);
    }

    #endregion Override methods
}
