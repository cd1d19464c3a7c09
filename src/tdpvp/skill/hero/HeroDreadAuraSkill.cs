/*
 * A passive aura. On every call after the base step, each soldier found in _range is slowed by
 * _slowRate for 0.1 and tagged with AFFECT_DREAD_AURA.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.skill.hero{
	public class HeroDreadAuraSkill : BaseSkill {
		
		float _range;
		float _slowRate;
		
		public HeroDreadAuraSkill(BaseEntity container) : base(container) {
			
		}
		
		override public void getAttributes (ISFSObject obj){
			_range = obj.GetFloat ("range");
			_slowRate = obj.GetFloat ("slowRate");
		}

		public override void onStartExecute (float  delta) {

			base.onStartExecute (delta);

			// Passes the hero's own player id to the search.
			List<BaseEntity> entities = _extension.findOtherSoliderInRange (_range, _baseEntity.getPosition (), _baseEntity.playerId, true);
			foreach(BaseEntity entity in entities){
				// Both effects use the short 0.1 duration and are reapplied on every call rather
				// than once.
				entity.slow (0.1f, _slowRate, getName ());
				entity.addAffect (Affecting.AFFECT_DREAD_AURA, 0.1f, _slowRate);
			}
		}
	}
}
