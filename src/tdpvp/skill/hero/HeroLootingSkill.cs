/*
 * Gives the hero's owner a share of the coin value of opponent-side monsters that die near the
 * living hero. init subscribes a nested handler to the opponent player's MONSTER_DIE events. That
 * handler reads this skill's range and percent, so getAttributes must have set them.
 */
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
	public class HeroLootingSkill : BaseSkill
	{
		private float _range;
		private float _percent;
		
		public HeroLootingSkill (BaseEntity container) : base (container)
		{
			
		}
		
		public override void getAttributes (ISFSObject obj)
		{
			_range = obj.GetFloat ("range");
			_percent = obj.GetFloat ("percent");
		}
		
		public override void init ()
		{
			base.init ();
			Player opponent = _extension.getOpponentPlayer (_baseEntity.playerId);
			opponent.addEventHandler (EventCommand.MONSTER_DIE, new SoliderDieHandler(this));
		}

		private class SoliderDieHandler : BaseInternalEventHandler
		{
			private HeroLootingSkill parent;
			public SoliderDieHandler (HeroLootingSkill parent)
			{
				this.parent = parent;
			}

			public override void execute (Event eve)
			{
				if(parent._baseEntity.isDied())
				{
					return;
				}
				BaseEntity _entity = (BaseEntity)eve.getParams (EventCommandKey.BASE_ENTITY);
				if(_entity.getPosition().distance(parent._baseEntity.getPosition()) <= parent._range)
				{
					// The share is truncated, so a 25-coin monster at percent 0.2 yields 5 coins.
					int coin = (int)(_entity.getCoin () * parent._percent);
					Player player = parent._extension.getPlayer(parent._baseEntity.playerId);
					player.setCoin(player.getCoin() + coin);
					parent._isActived = true;
					// Fires this skill at the death spot with no target and no delay.
					parent._baseEntity.attackTarget (null, _entity.getPosition (), 0, parent.getName());
				}
			}
		}
	}
}
