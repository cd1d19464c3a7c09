/*
 * Handles a tower build event. It registers the tower with the battle, links it to a shared tower
 * attack handler, sets its camp point to the nearest path-group point and tells the client. It
 * then notifies the building player's towers.
 */
namespace tdpvp.battle
{
    using Sfs2X.Entities;
    using Sfs2X.Entities.Data;
    using tdpvp.entity;
    using tdpvp.manager.map;
    using tdpvp.util;
    using tdpvp.util.events;    

    public class EventCreateTowerHandler : BaseInternalEventHandler
    {        
        /// <summary>
        /// One event object is reused for every build; its TOWER parameter is overwritten each
        /// time.
        /// </summary>
        private Event _eveCreatedTower;
        /// <summary>
        /// One attack handler is shared by every tower built through this handler.
        /// </summary>
        private BaseInternalEventHandler _eveTowerAttack;

        public EventCreateTowerHandler(BaseBattle battle) : base(battle)
        {
            _eveCreatedTower = new Event(EventCommand.BUILD_TOWER);
            _eveTowerAttack = new EventTowerAttack(battle);
        }

        public override void execute(Event eve)
        {
            BaseTower tower = (BaseTower)eve.getParams(EventCommandKey.TOWER);
            if (tower != null)
            {
                // addEntity assigns the tower's id before the tower is serialised for the client
                // below.
                _battleExtesion.addEntity(tower);
                tower.addEventHandler(EventCommand.TOWER_ATTACK, _eveTowerAttack);
                Vector2 campPoint = _battleExtesion.getMapInfo().getNearstPointOnGroup(tower.getPosition());
                tower.setCampPoint(campPoint);
                Sender.send(new SendData(Command.BUILD_TOWER, tower.toSFSObject()));
                dispatchAllTowers(eve);
            }
        }

        private void dispatchAllTowers(Event eve)
        {
            //dispatch event to all tower to call dynamic 
            Player player = (Player)eve.target;
            BaseTower tower = (BaseTower)eve.getParams(EventCommandKey.TOWER);
            _eveCreatedTower.putParam(EventCommandKey.TOWER, tower);
            foreach (BaseTower t in player.getAllTower())
            {
                t.dispatchEvent(_eveCreatedTower);
            }
        }
    }
}
