// Stand-in for UNET's NetworkConnection, ConnectionConfig and QosType: one TCP connection. On the
// wire each message is a frame: its payload length (int32, little-endian), its type (int16,
// little-endian), then the payload, the bytes its MessageBase.Serialize wrote. Each connection
// reads on its own thread and queues what it receives; the queue is delivered to the registered
// handlers on the frame loop's thread, at the start of Engine.RunFrame. Channels and QoS are kept
// as data: TCP is reliable and ordered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace UnityEngine.Networking
{
    public enum QosType { ReliableFragmented }

    public class ConnectionConfig
    {
        readonly List<QosType> channels = new List<QosType>();

        public byte AddChannel(QosType value)
        {
            channels.Add(value);
            return (byte)(channels.Count - 1);
        }
    }

    public class NetworkConnection
    {
        const int maxPayload = 16 * 1024 * 1024;
        static readonly Queue<Action> received = new Queue<Action>();

        public int connectionId;
        /// <summary>Turns true when the Connect message is delivered, false on Disconnect or a local close.</summary>
        public bool isConnected { get; internal set; }

        internal volatile bool closed;
        readonly object sendLock = new object();
        TcpClient tcp;

        /// <summary>Queues an action for the frame loop's thread; called from the network threads.</summary>
        internal static void Post(Action a)
        {
            lock (received) received.Enqueue(a);
        }

        // Runs what arrived before this frame began, in arrival order (called by Engine.RunFrame).
        internal static void Deliver()
        {
            Action[] now;
            lock (received)
            {
                now = received.ToArray();
                received.Clear();
            }
            for (int i = 0; i < now.Length; i++)
            {
                try
                {
                    now[i]();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>Calls the handler registered for the message type, if any (frame loop's thread).</summary>
        internal static void Invoke(Dictionary<short, NetworkMessageDelegate> handlers, short msgType, NetworkConnection conn, byte[] payload)
        {
            NetworkMessageDelegate handler;
            if (!handlers.TryGetValue(msgType, out handler))
            {
                if (msgType != MsgType.Connect && msgType != MsgType.Disconnect && msgType != MsgType.Error)
                    Debug.LogError("Unknown message ID " + msgType + " connId:" + conn.connectionId);
                return;
            }
            NetworkMessage m = new NetworkMessage();
            m.conn = conn;
            m.payload = payload;
            handler(m);
        }

        /// <summary>Gives the connection its socket; false (and the socket closed) if it was closed meanwhile.</summary>
        internal bool Attach(TcpClient socket)
        {
            lock (sendLock)
            {
                if (closed)
                {
                    socket.Close();
                    return false;
                }
                tcp = socket;
                tcp.NoDelay = true;
                return true;
            }
        }

        internal bool Send(short msgType, MessageBase msg)
        {
            NetworkWriter writer = new NetworkWriter();
            msg.Serialize(writer);
            byte[] payload = writer.ToArray();
            byte[] frame = new byte[6 + payload.Length];
            for (int i = 0; i < 4; i++) frame[i] = (byte)(payload.Length >> (8 * i));
            frame[4] = (byte)msgType;
            frame[5] = (byte)(msgType >> 8);
            Array.Copy(payload, 0, frame, 6, payload.Length);
            try
            {
                lock (sendLock)
                {
                    if (closed || tcp == null) return false;
                    tcp.GetStream().Write(frame, 0, frame.Length);
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>Closes the connection from this side; nothing more is delivered for it.</summary>
        internal void Close()
        {
            closed = true;
            isConnected = false;
            lock (sendLock)
            {
                if (tcp != null) tcp.Close();
            }
        }

        /// <summary>
        /// Reads frames until the peer drops, on the connection's own thread, handing each to post;
        /// a bad frame posts Error; the end posts Disconnect.
        /// </summary>
        internal void ReadLoop(Action<short, byte[]> post)
        {
            byte[] header = new byte[6];
            try
            {
                Stream stream = tcp.GetStream();
                while (ReadFully(stream, header))
                {
                    int length = header[0] | (header[1] << 8) | (header[2] << 16) | (header[3] << 24);
                    short msgType = (short)(header[4] | (header[5] << 8));
                    if (length < 0 || length > maxPayload || msgType == MsgType.Connect || msgType == MsgType.Disconnect || msgType == MsgType.Error)
                    {
                        post(MsgType.Error, new byte[0]);
                        break;
                    }
                    byte[] payload = new byte[length];
                    if (!ReadFully(stream, payload)) break;
                    post(msgType, payload);
                }
            }
            catch (Exception)
            {
                // a reset or a local close ends the connection like the end of the stream
            }
            lock (sendLock) tcp.Close();
            post(MsgType.Disconnect, new byte[0]);
        }

        // False when the stream ends first.
        static bool ReadFully(Stream stream, byte[] buffer)
        {
            int done = 0;
            while (done < buffer.Length)
            {
                int n = stream.Read(buffer, done, buffer.Length - done);
                if (n <= 0) return false;
                done += n;
            }
            return true;
        }
    }
}
