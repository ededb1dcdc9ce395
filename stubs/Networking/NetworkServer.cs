// Stand-in for UNET's NetworkServer: Listen accepts TCP connections on this machine (loopback) on
// a background thread; each client gets a connection id (1, 2, ...), and Connect, its messages,
// then Disconnect are delivered for it on the frame loop's thread, in that order.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine.Networking
{
    public class NetworkServer
    {
        static readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
        // the connections whose Connect was delivered and whose Disconnect was not (frame loop's thread)
        static readonly Dictionary<int, NetworkConnection> connections = new Dictionary<int, NetworkConnection>();
        static TcpListener listener;
        static int lastConnectionId;

        public static bool active { get { return listener != null; } }

        /// <summary>
        /// The config and maxConnections are ignored and the result is always true; UNET's
        /// Configure applies them to the host topology used by Listen.
        /// </summary>
        public static bool Configure(ConnectionConfig config, int maxConnections)
        {
            return true;
        }

        public static bool Listen(int serverPort)
        {
            // Only loopback is bound, so clients on other machines cannot connect, unlike UNET's
            // Listen, which accepts on all addresses.
            TcpListener l = new TcpListener(IPAddress.Loopback, serverPort);
            try
            {
                l.Start();
            }
            catch (SocketException e)
            {
                Debug.LogError("NetworkServer: cannot listen on port " + serverPort + " (" + e.Message + ")");
                return false;
            }
            listener = l;
            Thread t = new Thread(delegate() { Accept(l); });
            t.IsBackground = true;
            t.Start();
            return true;
        }

        // The listener's thread: one reading thread per accepted client.
        static void Accept(TcpListener l)
        {
            while (true)
            {
                TcpClient tcp;
                try
                {
                    tcp = l.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                NetworkConnection c = new NetworkConnection();
                c.connectionId = Interlocked.Increment(ref lastConnectionId);
                c.Attach(tcp);
                Post(c, MsgType.Connect, new byte[0]);
                Thread t = new Thread(delegate() { c.ReadLoop(delegate(short msgType, byte[] payload) { Post(c, msgType, payload); }); });
                t.IsBackground = true;
                t.Start();
            }
        }

        static void Post(NetworkConnection c, short msgType, byte[] payload)
        {
            NetworkConnection.Post(delegate()
            {
                if (msgType == MsgType.Connect)
                {
                    c.isConnected = true;
                    connections[c.connectionId] = c;
                }
                if (msgType == MsgType.Disconnect)
                {
                    c.Close();
                    connections.Remove(c.connectionId);
                }
                NetworkConnection.Invoke(handlers, msgType, c, payload);
            });
        }

        public static void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            handlers[msgType] = handler;
        }

        public static void SendToClient(int connectionId, short msgType, MessageBase msg)
        {
            NetworkConnection c;
            if (!connections.TryGetValue(connectionId, out c))
            {
                Debug.LogError("Failed to send message to connection ID '" + connectionId + "', not found in connection list");
                return;
            }
            c.Send(msgType, msg);
        }
    }
}
