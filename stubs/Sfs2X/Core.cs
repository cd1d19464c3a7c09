// Stand-in for the game-server client library (Sfs2X): events, event names and the listener delegate.
using System.Collections;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    /// <summary>An event of a given type with its named parameters.</summary>
    public class BaseEvent
    {
        protected string type;
        protected Hashtable arguments;

        public BaseEvent(string type) : this(type, null) { }

        public BaseEvent(string type, Hashtable args)
        {
            this.type = type;
            arguments = args ?? new Hashtable();
        }

        public string Type { get { return type; } set { type = value; } }

        public Hashtable Params { get { return arguments; } set { arguments = value; } }

        public override string ToString() { return type + " " + arguments.Count + " params"; }
    }

    /// <summary>Event names; also the "e" values of the server-to-client wire lines.</summary>
    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string ROOM_JOIN = "roomJoin";
        public const string UDP_INIT = "udpInit";
        public const string PING_PONG = "pingPong";

        public SFSEvent(string type) : base(type) { }
        public SFSEvent(string type, Hashtable args) : base(type, args) { }
    }
}
