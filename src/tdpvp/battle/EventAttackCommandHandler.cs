/*
 * Sends a group of soldiers along map paths in response to an attack command event, then tells the
 * client in one message where each soldier goes.
 */
namespace tdpvp.battle
{
    using Sfs2X.Entities;
    using Sfs2X.Entities.Data;
    using System.Collections.Generic;
    using tdpvp.entity;
    using tdpvp.manager.map;
    using tdpvp.util;
    using tdpvp.util.events;

    public class EventAttackCommandHandler : BaseInternalEventHandler
    {
        public EventAttackCommandHandler(BaseBattle battle) : base(battle)
        {
        }

        public override void execute(Event eve)
        {
            List<BaseSolider> soliders = (List<BaseSolider>)eve.getParams(EventCommandKey.SOLIDERS);
            // An absent or empty soldier list ends the handler with nothing sent.
            if (soliders == null || soliders.Count == 0)
            {
                return;
            }
            // MOVE_GROUP must be a boxed int; unboxing a missing value throws.
            int moveGroup = (int)eve.getParams(EventCommandKey.MOVE_GROUP);            
            // A negative group means none was chosen: one of the groups near the first soldier is
            // picked at random for all of them.
            if (moveGroup < 0)
            {
                List<int> groups = _battleExtesion.getMapInfo().findNearbyGroupIndex(soliders[0].getPosition());
                moveGroup = groups[Random.Next(groups.Count)];
            }            
            List<Vector2[]> paths = _battleExtesion.getMapInfo().getListPaths(moveGroup);
            Vector2[] path;
            int totalPath = paths.Count;
            int moveIndex;
            ISFSArray data = new SFSArray();
            Player player;
            foreach (BaseSolider solider in soliders)
            {
                // Each soldier picks its own random path within the shared group.
                moveIndex = Random.Next(totalPath);
                path = paths[moveIndex];
                player = _battleExtesion.getPlayer(solider.playerId);
                // Group and path index are packed into one number using MapInfo.GROUP_MULTIPLY.
                solider.startMoving(moveGroup * MapInfo.GROUP_MULTIPLY + moveIndex, !player.isPlayerOne(), path);
                data.AddSFSObject(solider.toSFSObject());                
            }
            ISFSObject responseData = new SFSObject();
            responseData.PutSFSArray("soldiers", data);
            SendData sendData = new SendData(Command.ATTACK_CMD, responseData);            
            Sender.send(sendData);
        }
    }
}
