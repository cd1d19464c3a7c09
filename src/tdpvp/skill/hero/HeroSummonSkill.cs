/*
 * Hero skill that spawns soldiers of a configured spec next to the hero whenever it is standing
 * still and its cooldown allows. Live summons are tracked so that an optional cap counts only
 * survivors. Each summon can be given a lifetime after which it dies. onEnable must run after
 * getAttributes, because it resolves the spec from the stored id and the hero's level. Each
 * activation prunes dead summons, creates new ones, offsets them toward the fight and reports them
 * to the owning player.
 */
namespace tdpvp.skill.hero
{
	using System.Collections.Generic;
	using tdpvp.entity;
	using tdpvp.manager.solider;
	using tdpvp.util;

	using ISFSObject = Sfs2X.Entities.Data.ISFSObject;

	public class HeroSummonSkill : BaseSkill
	{
		private SoliderSpecification _spec;
		private int _specId;
		private float _lifeTime;
		private int _amount;
		private int _limit;
		private List<BaseEntity> _summons;

		public HeroSummonSkill(BaseEntity container)
			: base(container)
		{
			_summons = new List<BaseEntity>();
		}

		public override void onEnable()
		{
			_spec = SoliderSpecificationManager.instance.getSpec(_specId, _baseEntity.level);
		}

		public override void getAttributes(ISFSObject obj)
		{
			_specId = obj.GetInt("spec");
			_amount = obj.GetInt("amount");
			_cooldownTime = obj.GetFloat("cooldown");
			// Starting at half the cooldown makes the first summon come after half a cooldown
			// period instead of a full one.
			_currentCoolDown = _cooldownTime / 2;
			// A lifetime of -1 means summons never get a timed death, and a missing limit means no
			// cap in practice.
			_lifeTime = -1;
			if (obj.ContainsKey("lifeTime"))
			{
				_lifeTime = obj.GetFloat("lifeTime");
			}
			_limit = int.MaxValue;
			if (obj.ContainsKey("limit"))
			{
				_limit = obj.GetInt("limit");
			}
		}

		public override void onStartExecute(float delta)
		{
			base.onStartExecute(delta);
			if (!_baseEntity.isMoving() && canActive())
			{
				// Dead summons are dropped first so they no longer count against the limit.
				checkListSummons();
				List<BaseEntity> summons = summon();
				// Cooldown resets only if at least one unit was created, so a full cap leaves the
				// skill ready to retry on the next call.
				if (summons.Count > 0)
				{
					setPosition(summons);
					_isActived = true;
					_currentCoolDown = 0;
					_baseEntity.attackTarget(null, null, 0, this.getName());
				}
				// The spawn event is raised even when the list is empty.
				_extension.getPlayer(_baseEntity.playerId).raiseEventSpawnSoliders(summons);
			}
		}

		private void checkListSummons()
		{
			for (int i = _summons.Count - 1; i >= 0; i--)
			{
				if (_summons[i].isDied())
				{
					_summons.RemoveAt(i);
				}
			}
		}

		private List<BaseEntity> summon()
		{
			List<BaseEntity> result = new List<BaseEntity>();
			Player player = _extension.getPlayer(_baseEntity.playerId);
			// Stops at whichever comes first: the amount or the cap. With a limit of 5, 4 live
			// summons and an amount of 3, only one is created.
			for (int i = 0; i < _amount && _summons.Count < _limit; i++)
			{
				BaseEntity summon = player.createSolider(_spec, _baseEntity.level);
				summon.setPosition(_baseEntity.getPosition());
				if (_lifeTime >= 0)
				{
					summon.dieAfterTime(_lifeTime);
				}
				_summons.Add(summon);
				result.Add(summon);
			}
			return result;
		}

		private void setPosition(List<BaseEntity> summons)
		{
			float offset = 0;
			// An idle hero offsets summons by ±0.5 toward its player's forward side. A soldier
			// hero in combat offsets them toward its attack target's x.
			if (_baseEntity.isIdle())
			{
				offset = _extension.getPlayer(_baseEntity.playerId).isPlayerOne() ? 0.5f : -0.5f;
			}
			else if (_baseEntity is BaseSolider)
			{
				offset = _baseEntity.getPosition().x < ((BaseSolider)_baseEntity).getAttackTarget().getPosition().x ? 0.5f : -0.5f;
			}

			Vector2 pos;
			foreach (BaseEntity i in summons)
			{
				pos = i.getPosition();
				pos.x += offset;
				// Adds a random vertical jitter between -0.25 and 0.25.
				pos.y += (float)Random.NextDouble() * 0.5f - 0.25f;
			}
		}
	}
}
