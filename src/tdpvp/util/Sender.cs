/*
 * SendData packs a command name with an ISFSObject of parameters that always holds an err key,
 * empty unless one was already there. Sender passes it to the Deliver callback when one is set.
 * Otherwise it loops it back locally as an extension-response event through MyNetworkHandler. The
 * TCP and UDP entry points take the same path.
 */
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using System.Collections;
using tdpvp.model.user;
using TowerDefence.Network;
using UnityEngine;

namespace tdpvp.util
{
    /// <summary>
    /// Data send from Client
    /// </summary>
    public class SendData
    {
        private string _cmdName;
        private ISFSObject _params;

        public SendData(string cmdName)
        {
            _cmdName = cmdName;
            _params = new SFSObject();
            _params.PutUtfString("err", string.Empty);
        }

        /// <summary>
        /// Keeps the caller's object itself, not a copy, so the preset err key and later Put calls
        /// change that object too. An err key already present is left as is, and a null param
        /// throws at ContainsKey.
        /// </summary>
        public SendData(string cmdName, ISFSObject param)
        {
            _cmdName = cmdName;
            _params = param;
            if (!param.ContainsKey("err"))
            {
                _params.PutUtfString("err", string.Empty);
            }
        }

        public void PutInt(string key, int value)
        {
            _params.PutInt(key, value);
        }

        public void PutLong(string key, long value)
        {
            _params.PutLong(key, value);
        }

        public void PutFloat(string key, float value)
        {
            _params.PutFloat(key, value);
        }

        public void PutDouble(string key, double value)
        {
            _params.PutDouble(key, value);
        }

        public void PutBool(string key, bool value)
        {
            _params.PutBool(key, value);
        }

        public void PutString(string key, string value)
        {
            _params.PutUtfString(key, value);
        }

        public void PutSFSObject(string key, ISFSObject value)
        {
            _params.PutSFSObject(key, value);
        }

        public void PutSFSArray(string key, ISFSArray value)
        {
            _params.PutSFSArray(key, value);
        }

        public string cmdName()
        {
            return _cmdName;
        }

        public ISFSObject param()
        {
            return _params;
        }
    }

    public class Sender
    {
        public Sender()
        {
        }

        /// <summary>
        /// Same path as sendUDP: both call send, so the method name picks no transport.
        /// </summary>
        public static void sendTCP(SendData data)
        {
            send(data);
        }

        public static void sendUDP(SendData data)
        {
            send(data);
        }

        /// <summary>
        /// Where send hands the battle's messages instead, when a game server runs the battle (PvP).
        /// </summary>
        public static System.Action<SendData> Deliver;

        /// <summary>
        /// Does not go over the network unless Deliver is set. The command is wrapped as an
        /// extension-response event and handed straight to MyNetworkHandler, the same entry point
        /// server replies use.
        /// </summary>
        public static void send(SendData data)
        {
            // A set Deliver takes the message instead of the local loop-back and receives the same
            // SendData instance.
            if (Deliver != null)
            {
                Deliver(data);
                return;
            }
            // The event type is an empty string; Params holds only cmd, the command name, and
            // params, the same ISFSObject reference the SendData holds.
            BaseEvent evt = new BaseEvent(string.Empty);
            Hashtable evtParams = new Hashtable();
            evtParams["cmd"] = data.cmdName();
            evtParams["params"] = data.param();
            evt.Params = evtParams;
            // Called directly on the caller's thread, inside send.
            MyNetworkHandler.Instance.OnExtensionResponse(evt);
        }
    }
}
