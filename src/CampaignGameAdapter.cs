using Sfs2X.Entities.Data;
using TowerDefence.Network;
using TowerDefense.Config;
using TowerDefense.Data;
using TowerDefense.Unit;
using UnityEngine;

/// <summary>
/// Campaign-mode adapter: most actions are broadcast as numbered events on the local EventManager
/// under the player's own id, instead of going to the match server directly.
/// </summary>
public class CampaignGameAdapter : BaseGameApdater
{
    #region Override methods
    public override void Attack(int towerId)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.entityId, towerId);

        // The event codes ("503", "504", "507" and so on) are string keys that the listeners must
        // match exactly, so renaming one here breaks that action without any compile error.
        EventManager.Broadcast("507", NetworkConnector.MyPlayerId, param);
    }

    public override void BuildTower(int type, UnityEngine.Vector3 buildPos)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.towerType, type);
        param.PutFloat(ParamId.xPos, buildPos.x);
        param.PutFloat(ParamId.yPos, buildPos.y);

        EventManager.Broadcast("503", NetworkConnector.MyPlayerId, param);
    }

    /// <summary>
    /// Creep dropping has no campaign counterpart, so this is deliberately a no-op.
    /// </summary>
    public override void DropCreep(int type, UnityEngine.Vector3 dropPos)
    {
    }

    public override void EndGame(ISFSObject data)
    {
        // The result is keyed by the player id as a string, so a missing entry for this player
        // throws here, before any dialog is shown.
        bool isLose = data.GetSFSObject(ShareData.MyData.PlayerId.ToString()).GetBool(ParamId.isLose);
        ISFSObject playerData = data.GetSFSObject(ShareData.MyData.PlayerId.ToString());

        // Stored before either branch runs, so the lose dialog and any later campaign screen both
        // read this match's base HP.
        ShareData.CampaignMaxHp = playerData.GetInt(ParamId.baseHp);

        if (isLose)
        {
            EndgameDialog dial = (EndgameDialog)DialogManager.Instance.ShowDialog(DialogManager.DialogType.ENDGAME_DIALOG);
            // On a loss the dialog is shown locally with zero as the second argument, and nothing
            // is reported to the server.
            dial.SetCampaignData(true, 0, ShareData.CampaignMaxHp, ShareData.MyData.HP);
            SoundManager.Instance.PlayOneShotSe(SoundConst.UI_QUEST_FAILED);
        }
        else
        {
            // A win shows no dialog here; it only reports the remaining HP, chapter, level and
            // hero to the server.
            CampaignNetworkHandler.Instance.CompleteCampaign(ShareData.MyData.HP, ShareData.PlayingChapter, ShareData.PlayingLevel, ShareData.HeroId);
        }
    }

    public override void MoveHero(int heroId, Vector3 targetPos)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.entityId, heroId);
        param.PutFloat(ParamId.xPos, targetPos.x);
        param.PutFloat(ParamId.yPos, targetPos.y);

        EventManager.Broadcast("525", NetworkConnector.MyPlayerId, param);
    }

    public override void SellTower(int towerId)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.entityId, towerId);

        EventManager.Broadcast("504", NetworkConnector.MyPlayerId, param);
    }

    public override void SetRallyPoint(int towerId, UnityEngine.Vector3 rallyPoint)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.entityId, towerId);
        param.PutFloat(ParamId.campx, rallyPoint.x);
        param.PutFloat(ParamId.campy, rallyPoint.y);

        EventManager.Broadcast("513", NetworkConnector.MyPlayerId, param);
    }

    public override void StartGame()
    {
        ShareData.GameMode = Const.GAME_MODE_CAMPAIGN;
        // A new extension component is added on every call, so calling StartGame twice on the same
        // scene object leaves two components attached.
        CampaignScene.Instance.batleExtension = CampaignScene.Instance.gameObject.AddComponent<tdpvp.BattleCampaignExtension>();
    }

    public override void StartWave()
    {
        // StartWave and Surrender carry no parameters, so null is passed as the payload.
        EventManager.Broadcast("523", NetworkConnector.MyPlayerId, null);
    }

    public override void Surrender()
    {
        // Surrender is broadcast to the local simulation first and then reported to the server.
        EventManager.Broadcast("529", NetworkConnector.MyPlayerId, null);
        CampaignNetworkHandler.Instance.Surrender();
    }

    public override void UnFreezeTower(int towerId)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.entityId, towerId);
        EventManager.Broadcast("524", NetworkConnector.MyPlayerId, param);
    }

    public override void UpgradeSkillTower(int towerId, string skillName)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.entityId, towerId);
        param.PutUtfString(ParamId.name, skillName);
        EventManager.Broadcast("521", NetworkConnector.MyPlayerId, param);
    }

    public override void UpgradeTower(int id, int level, int subLevel)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.entityId, id);
        param.PutInt(ParamId.level, level);
        param.PutInt(ParamId.towerSupLevel, subLevel);
        EventManager.Broadcast("515", NetworkConnector.MyPlayerId, param);
    }

    public override void UseItem(int itemType, Vector3 targetPos)
    {
        ISFSObject param = new SFSObject();
        param.PutInt(ParamId.itemType, itemType);
        param.PutFloat(ParamId.xPos, targetPos.x);
        param.PutFloat(ParamId.yPos, targetPos.y);
        // The item is applied locally first, and then the server is told about it.
        EventManager.Broadcast("526", NetworkConnector.MyPlayerId, param);
        CampaignNetworkHandler.Instance.UseItemCampaign(itemType);
    }

    #endregion Override methods
}
