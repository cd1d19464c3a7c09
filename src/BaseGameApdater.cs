/*
 * Abstract contract for the player actions of a match, which a subclass implements. Entities are
 * addressed by integer ids or type codes, and positions are passed as Unity Vector3 values.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

public abstract class BaseGameApdater
{
    public abstract void StartGame();
    public abstract void StartWave();
    public abstract void BuildTower(int type, Vector3 buildPos);
    public abstract void Surrender();
    public abstract void UpgradeTower(int id, int level, int subLevel);
    public abstract void UpgradeSkillTower(int towerId, string skillName);
    public abstract void SellTower(int towerId);
    public abstract void Attack(int towerId);
    public abstract void SetRallyPoint(int towerId, Vector3 rallyPoint);
    public abstract void UnFreezeTower(int towerId);
    public abstract void DropCreep(int type, Vector3 dropPos);
    public abstract void UseItem(int itemType, Vector3 targetPos);
    public abstract void MoveHero(int heroId, Vector3 targetPos);

	/// <summary>
	/// EndGame is the only member that takes a SmartFoxServer data object, so the match result
	/// arrives as raw server data.
	/// </summary>
	public abstract void EndGame (ISFSObject data);
}
