// Stand-in for the game-server client library (Sfs2X): requests the client sends to the server.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    /// <summary>A request SmartFox.Send writes to the server as one JSON line.</summary>
    public interface IRequest
    {
        /// <summary>Short name written as the "c" field of the line.</summary>
        string Command { get; }

        /// <summary>The request as one line of JSON (no trailing newline).</summary>
        string ToJson();
    }

    /// <summary>Writes {"c":Command, ...fields} where the fields come from the subclass.</summary>
    public abstract class BaseRequest : IRequest
    {
        readonly string command;

        protected BaseRequest(string command) { this.command = command; }

        public string Command { get { return command; } }

        protected abstract void WriteFields(JsonWriter w);

        public string ToJson()
        {
            // The request is written here as one line of JSON text, while the real Sfs2X client
            // serializes requests as SFSObject data in its binary protocol.
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            using (JsonTextWriter w = new JsonTextWriter(sw))
            {
                w.Formatting = Formatting.None;
                w.WriteStartObject();
                w.WritePropertyName("c");
                w.WriteValue(command);
                WriteFields(w);
                w.WriteEndObject();
            }
            return sw.ToString();
        }

        protected static void WriteSFSObject(JsonWriter w, ISFSObject obj)
        {
            if (obj == null) w.WriteNull();
            else w.WriteRawValue(obj.ToJson());
        }
    }

    /// <summary>{"c":"login","user":..,"pass":..,"zone":..,"params":SFSObject or null}</summary>
    public class LoginRequest : BaseRequest
    {
        public LoginRequest(string userName) : this(userName, "", null, null) { }
        public LoginRequest(string userName, string password) : this(userName, password, null, null) { }
        public LoginRequest(string userName, string password, string zoneName) : this(userName, password, zoneName, null) { }

        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters) : base("login")
        {
            UserName = userName ?? "";
            Password = password ?? "";
            ZoneName = zoneName ?? "";
            Parameters = parameters;
        }

        public string UserName { get; private set; }
        public string Password { get; private set; }
        public string ZoneName { get; private set; }
        public ISFSObject Parameters { get; private set; }

        protected override void WriteFields(JsonWriter w)
        {
            w.WritePropertyName("user"); w.WriteValue(UserName);
            w.WritePropertyName("pass"); w.WriteValue(Password);
            w.WritePropertyName("zone"); w.WriteValue(ZoneName);
            w.WritePropertyName("params"); WriteSFSObject(w, Parameters);
        }
    }

    /// <summary>{"c":"logout"}</summary>
    public class LogoutRequest : BaseRequest
    {
        public LogoutRequest() : base("logout") { }

        protected override void WriteFields(JsonWriter w) { }
    }

    /// <summary>{"c":"ext","cmd":..,"params":SFSObject,"room":room id or -1}. UDP is not
    /// available, so useUDP requests travel over the same TCP line.</summary>
    public class ExtensionRequest : BaseRequest
    {
        public ExtensionRequest(string extCmd, ISFSObject parameters) : this(extCmd, parameters, null, false) { }
        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room) : this(extCmd, parameters, room, false) { }

        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room, bool useUDP) : base("ext")
        {
            // Here an empty command throws ArgumentException from the constructor. The real
            // ExtensionRequest checks this only when the request is sent, and raises an
            // SFSValidationError.
            if (string.IsNullOrEmpty(extCmd)) throw new ArgumentException("Missing extension command", "extCmd");
            ExtCmd = extCmd;
            Parameters = parameters ?? new SFSObject();
            TargetRoom = room;
            UseUDP = useUDP;
        }

        public string ExtCmd { get; private set; }
        public ISFSObject Parameters { get; private set; }
        public Room TargetRoom { get; private set; }
        public bool UseUDP { get; private set; }

        protected override void WriteFields(JsonWriter w)
        {
            w.WritePropertyName("cmd"); w.WriteValue(ExtCmd);
            w.WritePropertyName("params"); WriteSFSObject(w, Parameters);
            w.WritePropertyName("room"); w.WriteValue(TargetRoom != null ? TargetRoom.Id : -1);
        }
    }

    /// <summary>{"c":"join","room":"room name or id"}</summary>
    public class JoinRoomRequest : BaseRequest
    {
        public JoinRoomRequest(object id) : base("join")
        {
            if (id == null) throw new ArgumentNullException("id");
            Room room = id as Room;
            RoomIdOrName = room != null
                ? (room.Name ?? room.Id.ToString(CultureInfo.InvariantCulture))
                : Convert.ToString(id, CultureInfo.InvariantCulture);
        }

        public string RoomIdOrName { get; private set; }

        protected override void WriteFields(JsonWriter w)
        {
            w.WritePropertyName("room"); w.WriteValue(RoomIdOrName);
        }
    }
}
