// Stand-in for the game-server client library (Sfs2X): the disconnection reasons of its util namespace, and the namespaces imported without a type used.
namespace Sfs2X.Util
{
    /// <summary>Values of Params["reason"] in a CONNECTION_LOST event.</summary>
    public static class ClientDisconnectionReason
    {
        public const string IDLE = "idle";
        public const string MANUAL = "manual";
        public const string UNKNOWN = "unknown";
    }
}

// Namespaces that the game imports without using a type of them.
namespace Sfs2X.Logging { }
namespace Sfs2X.Entities.Variables { }
namespace Sfs2X.Exceptions { }
