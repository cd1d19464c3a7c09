/*
 * Connects a named EventManager custom event to a battle. The constructor subscribes, onRequest
 * turns the player id into a Player from the battle and the payload into an ISFSObject, and
 * subclasses act in handleClientRequest until OnDestroy unsubscribes.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using UnityEngine.Events;

namespace tdpvp.handler.request {
    public class BaseClientRequestHandler {
        public BaseClientRequestHandler( string eventName, BaseBattle extension) {
            Battle = extension;
            Name = eventName;
            EventManager.AddCustomHandler( eventName, new UnityAction<int, object>( onRequest ) );
		}
        public BaseBattle Battle {
            get;
            private set;
        }
        public string Name {
            get;
            private set;
        }
        private void onRequest(int playerId, object data) {
            // The as cast gives null when the payload is not an ISFSObject, so overrides receive
            // null data rather than an exception.
            handleClientRequest( Battle.getPlayer( playerId ), data as ISFSObject );
        }
        public virtual void handleClientRequest(Player user, ISFSObject data) { }
        public BaseBattle getParentExtension() {
            return Battle;
        }
        public void OnDestroy() {
            EventManager.RemoveCustomHandler( Name, new UnityAction<int, object>( onRequest ) );
        }
    }
}
