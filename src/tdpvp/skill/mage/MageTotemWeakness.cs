/*
 * Places a timed ground totem that keeps applying the weakness-totem affect to other players'
 * entities near its position. affectUpdate adds each frame's delta to _currentDuration. Until that
 * reaches _duration, it calls affectEnemies, which asks _extension for entities within _range and
 * gives each the affect with _affectDuration and _affectPercent. After that, the totem removes
 * itself from _extension. The combat overrides return fixed values or do nothing, so the totem has
 * no stats of its own. MageTotemWeaknessSkill sets its position and adds it to _extension.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.skill.mage
{
public class MageTotemWeakness : BaseEntity
{

	/// <summary>
	/// Total lifetime in the same units as the delta passed to affectUpdate.
	/// </summary>
	protected float _duration;
	protected float _range;
	protected float _affectDuration;
	protected float _affectPercent;
	/// <summary>
	/// Time elapsed since creation; starts at 0 in the constructor.
	/// </summary>
	protected float _currentDuration;

	public MageTotemWeakness (int playerId, float duration, float range, float affectDuration, float affectPecent)
	{
		_duration = duration;
		_range = range;
		_affectDuration = affectDuration;
		_affectPercent = affectPecent;

		this.playerId = playerId;

		_currentDuration = 0;
	}

	#region implemented abstract members of BaseEntity
	public override ISFSObject toSFSObject ()
	{
		return null;
	}

	public override void affectUpdate (float delta)
	{
		_currentDuration += delta;

		// Removal happens on the update that reaches _duration, so the affect is not applied on
		// that final update.
		if (_currentDuration >= _duration) {
			_extension.removeEntity (this);
		} else {
			// The affect is re-added on every update while the totem lives, not once.
			affectEnemies();
		}
	}

	#endregion

	protected virtual void affectEnemies() {
		List<BaseEntity> enemies = _extension.findOtherEntitiesInRange(_range, _position, playerId, true);

		foreach (BaseEntity e in enemies) {
			e.addAffect (Affecting.AFFECT_WEAKNESS_TOTEM, _affectDuration, _affectPercent);
		}
	}

	#region implemented abstract members of BaseEntity

	/// <summary>
	/// Max HP is 1 while getLive returns 0; the totem never fights.
	/// </summary>
	public override int getMaxHp ()
	{
		return 1;
	}

	public override int getLive ()
	{
		return 0;
	}

	public override int getCoin ()
	{
		return 0;
	}

	public override int getAttackDamage ()
	{
		return 0;
	}

	public override int getMaxAttackDamage ()
	{
		return 0;
	}

	public override int getArmor ()
	{
		return 0;
	}

	public override int getResistance ()
	{
		return 0;
	}

	public override float getBulletSpeed ()
	{
		return 0;
	}

	public override float getRange ()
	{
		return 0;
	}

	public override float  getBoundingRange ()
	{
		return 0;
	}

	public override void setMoveToTarget (BaseEntity target)
	{

	}

	public override void setAttackTarget (BaseEntity target)
	{
	}

	public override bool isIdle ()
	{
		return false;
	}

	#endregion
}

}
