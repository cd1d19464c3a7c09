/*
 * Hero skill that marks units hit by the hero's bullets as diseased and tracks them. If a tracked
 * unit dies, it explodes and damages the units around it. Any survivor of the blast is diseased
 * and tracked in turn, so the effect can chain. On each call, onStartExecute first explodes
 * tracked units that have died, then prunes dead, null or cured units from the list.
 */
namespace tdpvp.skill.hero
{
	using System.Collections.Generic;
	using tdpvp.entity;
	using tdpvp.util;

	using ISFSObject = Sfs2X.Entities.Data.ISFSObject;

	public class HeroUnstableDiseaseSkill : BaseSkill
	{
		private float _affectDuration;
		private float _damagePercent;
		private float _range;
		private List<BaseEntity> _targets;
		public HeroUnstableDiseaseSkill(BaseEntity container)
			: base(container)
		{
			_targets = new List<BaseEntity>();
		}

		public override void getAttributes(ISFSObject obj)
		{
			_affectDuration = obj.GetFloat("affectDuration");
			_damagePercent = obj.GetFloat("damagePercent");
			_range = obj.GetFloat("range");
		}

		public override void onStartExecute(float delta)
		{
			// The order matters: explode runs before removeEnemies, so a unit that died since the
			// last call still explodes once before it is dropped.
			explode();
			removeEnemies();
		}

		private void removeEnemies()
		{
			BaseEntity entity;
			for (int i = _targets.Count - 1; i >= 0; i--)
			{
				entity = _targets[i];
				if (entity == null || entity.isDied() || !entity.haveAffect(Affecting.AFFECT_DISEASE))
				{
					_targets.RemoveAt(i);
				}
			}
		}

		private void explode()
		{
			BaseEntity entity;
			for (int i = 0; i < _targets.Count; i++)
			{
				entity = _targets[i];
				if (entity != null && entity.isDied())
				{
					explode(entity);
				}
			}
		}

		private void explode(BaseEntity target)
		{
			// One damage roll is shared by every unit in the blast. For example, damagePercent 0.5
			// with a roll of 40 deals 20 to each unit.
			int damage = (int)(_damagePercent * Random.Next(_baseEntity.getAttackDamage(), _baseEntity.getMaxAttackDamage()));
			List<BaseEntity> list = _extension.findOtherSoliderInRange(_range, target.getPosition(), _baseEntity.playerId, true);
			foreach (BaseEntity item in list)
			{
				item.directDamage(damage);
				if (!item.isDied())
				{
					// Only units that survive the blast are added, which refreshes the disease on
					// ones already tracked.
					addTarget(item);
				}
			}
		}

		private void addTarget(BaseEntity target)
		{
			if (target != null)
			{
				if (!_targets.Contains(target))
				{
					_targets.Add(target);
				}
				// The affect is reapplied even when the target is already tracked, which renews
				// its duration.
				target.addAffect(Affecting.AFFECT_DISEASE, _affectDuration);
			}
		}

		public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
		{
			addTarget(target);
			// Always returns false after marking the target.
			return false;
		}
	}
}
