/*
 * An active mage skill that silences up to _blockSize entities of other players inside the
 * caster's own range. It keeps them in _targets so the next serialization can list their ids.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using System.Collections.Generic;
using tdpvp.util;

namespace tdpvp.skill.mage
{

public class MageWardOfDisruptionSkill : BaseSkill
{
	private float _affectDuration;
	private float _blockSize;

	private List<BaseEntity> _targets;

	public MageWardOfDisruptionSkill (BaseEntity container) : base (container)
	{
		_targets = new List<BaseEntity> ();
	}

	#region implemented abstract members of BaseSkill

	public override void getAttributes (ISFSObject obj)
	{
		_affectDuration = SFSUtils.getFloat (obj, "affectDuration");
		// Read as an int and stored as a float, so the loop compares i against a whole number.
		_blockSize = SFSUtils.getInt (obj, "blockSize");
		_cooldownTime = SFSUtils.getFloat (obj, "cooldown");
	}

	public override bool onAttack (BaseEntity target)
	{
		if (canActive ()) {
			List<BaseEntity> enemies = _extension.findOtherEntitiesInRange (_baseEntity.getRange (), _baseEntity.getPosition (), _baseEntity.playerId);

			// Takes entries in the order findOtherEntitiesInRange returned them. With blockSize 3
			// and 5 enemies in range, only enemies[0] to enemies[2] are silenced.
			for (int i = 0; i < _blockSize && i < enemies.Count; i++) {
				enemies [i].addAffect (Affecting.AFFECT_SILENT, _affectDuration, 0);
				_targets.Add (enemies [i]);
			}

			// If no enemy was collected, the cooldown is left as it was and false is returned.
			if (_targets.Count > 0) {
				_isActived = true;
				_currentCoolDown = 0;
				_baseEntity.attackTarget (null, null, 0, getName());

				return true;
			}
		}

		return false;
	}

	#endregion

	public override ISFSObject toSFSObject ()
	{
		ISFSObject returnValue = base.toSFSObject ();

		returnValue.PutFloat ("affectDuration", _affectDuration);

		// Ids are reported once: after they are written under "skillTargets" the list is cleared,
		// so a later call without a new activation omits the key.
		if (_targets != null && _targets.Count > 0) {
			SFSArray targetIds = new SFSArray ();
			foreach (BaseEntity enemey in _targets) {
				targetIds.AddInt (enemey.id);
			}
			returnValue.PutSFSArray ("skillTargets", targetIds);

			_targets.Clear ();
		}

		return returnValue;
	}
}

}
