/*
 * Spine rain: when the cooldown is ready, lays rows of spikes along the map path through the
 * target's area. The rows start at the target and run away from the hero, and each spike damages
 * enemies near where it lands. onAttack finds both positions on that path, and createSpikes queues
 * one skill attack per spike and records its position. onBulletArrived resolves each landing, and
 * toSFSObject sends the positions once and clears them.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.entity.http;
using tdpvp.manager.entity;
using tdpvp.manager.map;
using tdpvp.manager.network;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.skill.hero
{
	public class HeroSpineRainSkill : BaseSkill
    {
		private int _amount;
		private float _damagePercent;
		private float _range;
		private List<Vector2> _spikesPosition;

        public HeroSpineRainSkill(BaseEntity container) : base (container)
        {
			_spikesPosition = new List<Vector2> ();
        }
        
		public override void getAttributes (ISFSObject obj)
        {
			_amount = obj.GetInt ("amount");
			_damagePercent = obj.GetFloat ("damagePercent");
			_range = obj.GetFloat ("range");
			_cooldownTime = obj.GetFloat ("cooldown");
			_currentCoolDown = 0;
        }
        
		public override bool onAttack (BaseEntity target)
		{
			if (canActive ()) {
				MapInfo map = _extension.getMapInfo();
				int pathGroupIndex = map.findGroupIndex(target.getPosition());
				Vector2[] path = map.paths[pathGroupIndex*MapInfo.GROUP_MULTIPLY + 1];
				int heroIndex = findPathIndex(path, _baseEntity.getPosition());
				int targetIndex = findPathIndex(path, target.getPosition());
				// When the hero is further along the path than the target, the rows advance toward
				// lower indices; otherwise they advance toward higher ones. Either way they spread
				// away from the hero.
				createSpikes(path, targetIndex, heroIndex > targetIndex ? -1 : 1);
				_isActived = true;
				_currentCoolDown = 0;
				_baseEntity.attackTarget (null, null, 0, getName ());
				return true;
			}
			return false;
		}

		private int findPathIndex(Vector2[] path, Vector2 pos)
		{
			List<Vector2> paths = new List<Vector2>(path);
			return paths.IndexOf(Vector2.nearestPoint(path, pos));
		}

		private void createSpikes(Vector2[] path, int index, int increase)
		{
			int count = 0;
			// Each row holds three spikes, so _amount 7 gives 3 rows of 3, 3 and 1. Rows start at
			// index and step by increase.
			int amount = (int)UnityEngine.Mathf.Ceil((float)_amount/3);
			for(int i = 0; i < amount; i ++)
			{
				// Clamped to the first and last points, so rows running past either end stack on them.
				Vector2 spikePos = new Vector2(path[UnityEngine.Mathf.Clamp(index, 0, path.Length-1)]);
				// Each row runs diagonally from (x-0.2, y+0.2) through the path point to (x+0.2,
				// y-0.2).
				spikePos.x -= 0.2f;
				spikePos.y += 0.2f;
				for(int j = 0; j < 3; j ++)
				{
					_spikesPosition.Add(spikePos);
					_baseEntity.attackTarget (null, spikePos, 0.15f, getName ());
					count ++;
					if(count >= _amount)
					{
						return;
					}
					spikePos = new Vector2(spikePos.x + 0.2f, spikePos.y - 0.2f);
				}
				index += increase;
			}
		}
		
		public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, string skill)
		{
			if (skill.CompareTo (getName ()) == 0 && bulletPosition != null) {
				// Damage is rolled once per landing, and every entity within range of the bullet
				// position takes the same amount.
				int damage = (int)(_damagePercent * Random.Next (_baseEntity.getAttackDamage(), _baseEntity.getMaxAttackDamage()));
				List<BaseEntity> entities = _extension.findOtherEntitiesInRange (_range, bulletPosition, _baseEntity.playerId, true);
				foreach (BaseEntity entity in entities) {
					entity.directDamage(damage);
				}
				return true;
			}
			return false;
		}
		
		public override ISFSObject toSFSObject()
		{
			ISFSObject obj = base.toSFSObject();
			if (_spikesPosition != null && _spikesPosition.Count > 0) {
				ISFSArray spikes = new SFSArray ();
				ISFSObject spikeObj;
				foreach (Vector2 pos in _spikesPosition) {
					spikeObj = new SFSObject();
					spikeObj.PutFloat("x", pos.x);
					spikeObj.PutFloat("y", pos.y);
					spikes.AddSFSObject(spikeObj);
				}
				obj.PutSFSArray("skillPositions", spikes);
				// Clearing here means each batch of positions goes out in only one serialized
				// update.
				_spikesPosition.Clear();
			}
			return obj;
		}
	}
}
