/*
 * Connect opens the socket, starts the receive thread and notifies the packet codec. The thread
 * appends bytes to _Buffer under a lock and sets _Dropped when the stream ends or fails.
 * ProcessPackets, on the main thread, cuts whole frames from the buffer, counts each one as a ping
 * reply and dispatches it. It then turns a drop into Close plus one Disconnected call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

// One TCP connection to the game server. A background thread fills the receive buffer;
// frames are handed to the packet codec on the main thread by GameNetwork.ProcessNetworkEvents.
public abstract class IRemote
{
    private TcpClient _Client;
    private NetworkStream _Stream;
    private readonly List<byte> _Buffer = new List<byte>();
    /// <summary>
    /// Written by the receive thread and read on the main thread.
    /// </summary>
    private volatile bool _Dropped = false;
    private bool _Closed = false;

    public abstract IPacket Packet();

    public IEnumerator Connect(string host, int port)
    {
        TcpClient client = new TcpClient();
        try
        {
            // The connect call is synchronous, so the coroutine blocks within this frame. On
            // failure _Client stays null and Connected() returns false.
            client.Connect(host, port);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("IRemote: connect " + host + ":" + port + " failed: " + e.Message);
            client.Close();
            yield break;
        }

        _Client = client;
        _Stream = client.GetStream();
        Thread thread = new Thread(Receive);
        thread.IsBackground = true;
        thread.Start();

        Packet().Connected();
    }

    public bool Connected()
    {
        return _Client != null && !_Dropped && !_Closed;
    }

    public virtual void OnConnected()
    {
    }

    public virtual void OnDisconnected()
    {
        GameNetwork.GetInstance().RemoteDisconnected(this);
    }

    public void Close()
    {
        _Closed = true;
        if (_Client != null)
        {
            _Client.Close();
        }
    }

    internal void Send(byte[] frame)
    {
        try
        {
            _Stream.Write(frame, 0, frame.Length);
        }
        catch (Exception)
        {
            // A failed write only marks the drop; it is handled in the next ProcessPackets.
            _Dropped = true;
        }
    }

    private void Receive()
    {
        byte[] chunk = new byte[8192];
        try
        {
            int n;
            while ((n = _Stream.Read(chunk, 0, chunk.Length)) > 0)
            {
                lock (_Buffer)
                {
                    for (int i = 0; i < n; i++)
                    {
                        _Buffer.Add(chunk[i]);
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        // Reached when Read returns 0, when it throws, or when the client is closed.
        _Dropped = true;
    }

    // dispatches every whole frame received so far; on a dropped connection, tells the packet codec once
    internal void ProcessPackets()
    {
        if (_Client == null || _Closed)
        {
            return;
        }
        // Taken before draining, so frames that arrived before the drop are dispatched first; a
        // drop seen later is handled on the next call.
        bool dropped = _Dropped;
        while (!_Closed)
        {
            PacketReader pr;
            lock (_Buffer)
            {
                pr = PacketReader.ReadFrame(_Buffer);
            }
            if (pr == null)
            {
                break;
            }
            // Every whole frame counts as a ping reply, not only ping packets.
            GameNetwork.GetInstance().GetPing().Received();
            Packet().Dispatch(pr);
        }
        // Close sets _Closed, so later calls return early and Disconnected fires only once.
        if (dropped && !_Closed)
        {
            Close();
            Packet().Disconnected();
        }
    }
}
