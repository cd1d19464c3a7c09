/*
 * PvP game adapter. Every action forwards its arguments unchanged to CampaignNetworkHandler, so
 * the handler owns the request format. EndGame is the only method with its own logic. It reads the
 * local player's result object and writes the new gem total, elo, PvP rank, tier and level into
 * ShareData.MyUserInfo. It then shows the end-game dialog with this match's gains.
 */
using Sfs2X.Entities.Data;
using TowerDefence.Network;
using TowerDefense.Data;
using TowerDefense.Unit;
using UnityEngine;

public class PvpGameAdapter : BaseGameApdater {
    #region Override methods

    public override void Attack(int towerId) {
        CampaignNetworkHandler.Instance.Attack(towerId);
    }

    public override void BuildTower(int type, Vector3 buildPos) {
        CampaignNetworkHandler.Instance.BuildTower(type, buildPos);
    }

    public override void DropCreep(int type, Vector3 dropPos) {
        CampaignNetworkHandler.Instance.DropCreep(type, dropPos);
    }

    public override void EndGame(ISFSObject param) {
        // The result holds one sub-object per player, keyed by the player id as a string, and both
        // reads use the local player's entry.
        bool isLose = param.GetSFSObject(ShareData.MyData.PlayerId.ToString()).GetBool(ParamId.isLose);
        ISFSObject playerData = param.GetSFSObject(ShareData.MyData.PlayerId.ToString());
        // hp and baseHp go to the dialog as current and max HP but are not stored anywhere.
        int hp = playerData.GetInt(ParamId.hp);
        int maxHp = playerData.GetInt(ParamId.baseHp);
        // Totals overwrite the stored user info, while the add values are per-match amounts that
        // only the dialog receives.
        ShareData.MyUserInfo.gems = playerData.GetInt(ParamId.userGems);
        int addGem = playerData.GetInt(ParamId.addGems);
        int addExpGet = playerData.GetInt(ParamId.addExp);

        ShareData.MyUserInfo.elo = playerData.GetInt(ParamId.elo);
        int addEloGet = playerData.GetInt(ParamId.addElo);

        ShareData.MyUserInfo.pvpRank = playerData.GetInt(ParamId.pvpRank);
        ShareData.MyUserInfo.tier = playerData.GetInt(ParamId.tierRank);
        // The level is stored before the dialog is built, so the dialog shows the level after the
        // match.
        ShareData.MyUserInfo.level = playerData.GetInt(ParamId.level);
        EndgameDialog dial = (EndgameDialog)DialogManager.Instance.ShowDialog(DialogManager.DialogType.ENDGAME_DIALOG);

        dial.SetPvpData(isLose, ShareData.MyData.IsAttackPlayer, addGem, addExpGet, addEloGet, ShareData.MyUserInfo.level, hp, maxHp);
    }

    public override void MoveHero(int heroId, Vector3 targetPos) {
        CampaignNetworkHandler.Instance.MoveHero(heroId, targetPos);
    }

    public override void SellTower(int towerId) {
        CampaignNetworkHandler.Instance.SellTower(towerId);
    }

    public override void SetRallyPoint(int towerId, Vector3 rallyPoint) {
        CampaignNetworkHandler.Instance.SetRallyPoint(towerId, rallyPoint);
    }

    public override void StartGame() {
        CampaignNetworkHandler.Instance.StartGame();
    }

    public override void StartWave() {
        CampaignNetworkHandler.Instance.StartWave();
    }

    public override void Surrender() {
        CampaignNetworkHandler.Instance.Surrender();
    }

    public override void UnFreezeTower(int towerId) {
        CampaignNetworkHandler.Instance.UnFreezeTower(towerId);
    }

    public override void UpgradeSkillTower(int towerId, string skillName) {
        CampaignNetworkHandler.Instance.UpgradeSkillTower(towerId, skillName);
    }

    public override void UpgradeTower(int id, int level, int subLevel) {
        CampaignNetworkHandler.Instance.UpgradeTower(id, level, subLevel);
    }

    public override void UseItem(int itemType, Vector3 targetPos) {
        CampaignNetworkHandler.Instance.UseItem(itemType, targetPos);
    }

    #endregion Override methods
}
