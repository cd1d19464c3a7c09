/*
 * Lets a ship entity unload a group of soldiers once it anchors, and then retire. onEnable
 * registers a SHIP_ANCHORED handler on the owning entity. The first anchor event builds a
 * SpawnEntity with _amount soldiers of _soldierSpecId at the ship's position and listens for that
 * spawn's SUBWAVE_END. When the sub-wave ends, the ship marks the skill active, clears the spawn
 * reference, broadcasts the skill name and calls dieAfterTime(1). If the ship dies before then,
 * onDie removes the pending spawn.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.manager.map;
using tdpvp.manager.solider;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.skill.enemy{
	public class EnemyShipCarrySolider : BaseSkill {

		int _soldierSpecId;
		int _amount;
		/// <summary>
		/// Stays null until the ship anchors, and again after the sub-wave ends. EventShipLanding
		/// checks it so repeated anchor events cannot start a second spawn while one is running.
		/// </summary>
		SpawnEntity _spawm;
		BaseInternalEventHandler _shipLanding;
		BaseInternalEventHandler _subWaveEnd;
		
		public EnemyShipCarrySolider(BaseEntity container) : base(container) {
			_spawm = null;
			_shipLanding = new EventShipLanding (this);
			_subWaveEnd = new EventSubWaveEnd (this);
		}


		override public void getAttributes(ISFSObject obj){
			_soldierSpecId = SFSUtils.getInt (obj, "specId");
			_amount = SFSUtils.getInt (obj, "amount");
		}

		public override void onEnable () {
			_baseEntity.addEventHandler (EventCommand.SHIP_ANCHORED, _shipLanding);
		}

		private void solidersLanding(){
			// The path id divided by MapInfo.GROUP_MULTIPLY gives the ship's path group, so the
			// landed soldiers use the same group. The cast requires the owner to be a BaseSolider.
			_spawm = new SpawnEntity (_soldierSpecId, _baseEntity.level, _amount, 0, 1, ((BaseSolider)_baseEntity).getPathId () / MapInfo.GROUP_MULTIPLY);

			_spawm.playerId = _baseEntity.playerId;
			_spawm.setPosition (_baseEntity.getPosition());
			_extension.addEntity(_spawm);
			// This handler is the only route in this file that ends the ship.
			_spawm.addEventHandler (EventCommand.SUBWAVE_END, _subWaveEnd);
		}

		public override void onDie () {	
			if (_spawm != null) {
				_extension.removeEntity (_spawm);
			}
		}

		private class EventShipLanding : BaseInternalEventHandler{
			EnemyShipCarrySolider parent;

			public EventShipLanding(EnemyShipCarrySolider parent){
				this.parent = parent;
			}

			public override void execute (Event eve) {
				if (parent._spawm == null) {
					parent.solidersLanding ();
				}
			}
		}

		private class EventSubWaveEnd : BaseInternalEventHandler{
			EnemyShipCarrySolider parent;

			public EventSubWaveEnd(EnemyShipCarrySolider parent){
				this.parent = parent;
			}

			public override void execute (Event eve) {			
				parent._isActived = true;
				parent._spawm = null;
				parent._baseEntity.attackTarget (null,null,parent.getName());		
				parent._baseEntity.dieAfterTime(1);
			}
		}
	}
}
