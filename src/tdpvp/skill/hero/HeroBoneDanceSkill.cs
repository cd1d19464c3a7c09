/*
 * Builds a skull counter on the hero, stored as the value of the AFFECT_BONE_SKULLS affect. init
 * starts it at 0 and subscribes to the opponent player's MONSTER_DIE events. Each death within
 * _range of a living hero adds one skull, up to _maxSkulls. It also marks the skill active and
 * broadcasts at the dead soldier's position. Nothing in this file lowers the count.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.extensions;
using tdpvp.manager.solider;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.skill.hero{
	public class HeroBoneDanceSkill : BaseSkill {
		
		BaseInternalEventHandler _onSoliderDied;
		float _range; 
		int _maxSkulls;
		
		public HeroBoneDanceSkill(BaseEntity container) : base(container) {
			_onSoliderDied = new SoldierDieHandler(this);
		}
		
		override public void getAttributes (ISFSObject obj){
			_range = obj.GetFloat ("range");
			_maxSkulls = obj.GetInt ("maxSkulls");
		}
		
		public override void init () {
			base.init ();	
			// Starts the counter at 0.
			_baseEntity.addAffect(Affecting.AFFECT_BONE_SKULLS, -1, 0);
			Player player = _extension.getOpponentPlayer(_baseEntity.playerId);
			// The handler is attached to the opponent player, so only that player's deaths are
			// counted.
			player.addEventHandler (EventCommand.MONSTER_DIE, _onSoliderDied);
		}

		private class SoldierDieHandler : BaseInternalEventHandler{

			HeroBoneDanceSkill parent;

			public SoldierDieHandler(HeroBoneDanceSkill parent){
				this.parent = parent;
			}

			public override void execute (Event eve) {
				if(parent._baseEntity.isDied()){
					return;
				}
				// The affect value is read as a float and truncated to a whole count.
				int skulls = (int)parent._baseEntity.getAffect(Affecting.AFFECT_BONE_SKULLS).getAffectValue();
				// Once the cap is reached, deaths are ignored. For example, with _maxSkulls 5 and
				// 5 skulls, nothing changes.
				if(skulls >= parent._maxSkulls){
					return;
				}
				BaseEntity deadSolider = (BaseEntity) eve.getParams(EventCommandKey.BASE_ENTITY);
				if(deadSolider.getPosition().distance(parent._baseEntity.getPosition()) <= parent._range){
					skulls++;
					// Writes the new count back through addAffect.
					parent._baseEntity.addAffect(Affecting.AFFECT_BONE_SKULLS, -1, skulls);
					parent._isActived = true;
					parent._baseEntity.attackTarget(null, deadSolider.getPosition(), 0.25f, parent.getName());  
				}
			}
		}
	}
}
