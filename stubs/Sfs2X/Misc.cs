// Stand-in for the game-server client library (Sfs2X): small types of the util, logging, variables and exceptions namespaces.
using System;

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

namespace Sfs2X.Logging
{
    public enum LogLevel
    {
        DEBUG = 100,
        INFO = 200,
        WARN = 300,
        ERROR = 400
    }
}

namespace Sfs2X.Entities.Variables
{
    /// <summary>A named value attached to a user.</summary>
    public class SFSUserVariable
    {
        public SFSUserVariable(string name, object val)
        {
            Name = name;
            Value = val;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
        public bool IsNull() { return Value == null; }
    }
}

namespace Sfs2X.Exceptions
{
    /// <summary>Error raised by the client library, e.g. for a malformed server line.</summary>
    public class SFSError : Exception
    {
        public SFSError(string message) : base(message) { }
        public SFSError(string message, Exception inner) : base(message, inner) { }
    }
}
