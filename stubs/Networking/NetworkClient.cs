// Stand-in for UNET's NetworkClient: Connect opens a TCP connection on a background thread;
// Connect is delivered once it is up (connection.isConnected turns true then), Error if it cannot
// be made, Disconnect when the server drops. Messages go out at once from the caller's thread.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine.Networking
{
    public class NetworkClient
    {
        readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
        NetworkConnection conn;

        /// <summary>Not null from Connect on; isConnected tells whether it is up.</summary>
        public NetworkConnection connection { get { return conn; } }
        public bool isConnected { get { return conn != null && conn.isConnected; } }

        public bool Configure(ConnectionConfig config, int maxConnections)
        {
            return true;
        }

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            handlers[msgType] = handler;
        }

        public void Connect(string serverIp, int serverPort)
        {
            if (conn != null) conn.Close();
            NetworkConnection c = new NetworkConnection();
            conn = c;
            Thread t = new Thread(delegate() { Run(c, serverIp, serverPort); });
            t.IsBackground = true;
            t.Start();
        }

        // The connection's thread: connect, then read until the server drops.
        void Run(NetworkConnection c, string serverIp, int serverPort)
        {
            TcpClient tcp = new TcpClient();
            try
            {
                tcp.Connect(serverIp, serverPort);
            }
            catch (Exception e)
            {
                tcp.Close();
                string reason = e.Message;
                NetworkConnection.Post(delegate()
                {
                    if (c != conn || c.closed) return;
                    Debug.LogError("NetworkClient: cannot connect to " + serverIp + ":" + serverPort + " (" + reason + ")");
                    c.closed = true;
                    NetworkConnection.Invoke(handlers, MsgType.Error, c, new byte[0]);
                });
                return;
            }
            if (!c.Attach(tcp)) return;
            Post(c, MsgType.Connect, new byte[0]);
            c.ReadLoop(delegate(short msgType, byte[] payload) { Post(c, msgType, payload); });
        }

        void Post(NetworkConnection c, short msgType, byte[] payload)
        {
            NetworkConnection.Post(delegate()
            {
                // nothing more arrives once this side disconnected or connected anew
                if (c != conn || c.closed) return;
                if (msgType == MsgType.Connect) c.isConnected = true;
                if (msgType == MsgType.Disconnect) c.Close();
                NetworkConnection.Invoke(handlers, msgType, c, payload);
            });
        }

        public bool Send(short msgType, MessageBase msg)
        {
            if (!isConnected)
            {
                Debug.LogError("NetworkClient Send when not connected to a server");
                return false;
            }
            return conn.Send(msgType, msg);
        }

        /// <summary>Closes the connection; no Disconnect message is raised on this side.</summary>
        public void Disconnect()
        {
            if (conn != null) conn.Close();
        }
    }
}
