/*
 * Process-wide connection holder. SetRemote installs a remote with its close and reconnect
 * callbacks, ProcessNetworkEvents pumps its packets and advances the ping timer each frame, and
 * RemoteDisconnected tears the connection down. ClearRemote detaches the remote before closing it,
 * which stops the ping and makes later disconnect reports for that remote be ignored. Whether a
 * drop leads to _OnClose or _OnReconnect depends on the ServerDisconnect flag, which SetRemote
 * resets.
 */
using System;
using UnityEngine;

// Holds the live connection to the game server, pumps its packets and notices when it drops.
public class GameNetwork
{
    public enum ConnectStatus
    {
        CONNECT = 0,
        RECONNECT = 1,
    }

    // Keep-alive set by the server (SC_PING_CONFIG): a ping every interval seconds; after
    // count_online unanswered pings the line is unstable, after count_wait it has timed out.
    public class GamePing
    {
        private int _Interval = 0;
        private int _CountOnline = 0;
        private int _CountWait = 0;
        private Action _OnUnstable;
        private Action _OnTimeout;
        private Action _OnSend;
        private float _Elapsed = 0f;
        private int _Missed = 0;

        public void SetGamePingConfig(int interval, int count_online, int count_wait, Action on_unstable, Action on_timeout, Action on_send)
        {
            _Interval = interval;
            _CountOnline = count_online;
            _CountWait = count_wait;
            _OnUnstable = on_unstable;
            _OnTimeout = on_timeout;
            _OnSend = on_send;
            _Elapsed = 0f;
            _Missed = 0;
        }

        public float GetSignalStrange()
        {
            // Without a configured wait count the signal is full. Otherwise each missed ping
            // lowers it: 1 missed of 4 gives 0.75, and 4 or more gives 0.
            if (_CountWait <= 0)
            {
                return 1f;
            }
            return 1f - System.Math.Clamp((float)_Missed / _CountWait, 0f, 1f);
        }

        internal void Received()
        {
            // Any received frame clears the miss count, as IRemote.ProcessPackets calls this once
            // per frame.
            _Missed = 0;
        }

        internal void Reset()
        {
            // Interval 0 disables Update until the next SetGamePingConfig.
            _Interval = 0;
            _Missed = 0;
        }

        internal void Update(float delta)
        {
            if (_Interval <= 0)
            {
                return;
            }
            _Elapsed += delta;
            if (_Elapsed < _Interval)
            {
                return;
            }
            // Time beyond the interval is dropped, not carried over.
            _Elapsed = 0f;
            // Each elapsed interval counts as a miss until Received resets it. Example with
            // count_online 2 and count_wait 5: misses 1 to 5 each send a ping, the third also
            // calls _OnUnstable once, and the sixth calls _OnTimeout and stops the timer without
            // sending.
            _Missed++;
            if (_CountWait > 0 && _Missed > _CountWait)
            {
                _Interval = 0;
                _OnTimeout();
                return;
            }
            if (_Missed == _CountOnline + 1)
            {
                _OnUnstable();
            }
            _OnSend();
        }
    }

    private static readonly GameNetwork _Instance = new GameNetwork();

    private IRemote _Remote;
    private Action _OnClose;
    private Action _OnReconnect;
    private bool _ServerDisconnect = false;
    private readonly GamePing _Ping = new GamePing();

    public static GameNetwork GetInstance()
    {
        return _Instance;
    }

    public bool ServerDisconnect
    {
        get { return _ServerDisconnect; }
        set { _ServerDisconnect = value; }
    }

    public GamePing GetPing()
    {
        return _Ping;
    }

    public void SetRemote(IRemote remote, Action on_close, Action on_reconnect)
    {
        _Remote = remote;
        _OnClose = on_close;
        _OnReconnect = on_reconnect;
        _ServerDisconnect = false;
    }

    public void ClearRemote()
    {
        IRemote remote = _Remote;
        _Remote = null;
        _Ping.Reset();
        if (remote != null)
        {
            remote.Close();
        }
    }

    public T GetRemote<T>() where T : IRemote
    {
        // Returns null when no remote is set or the remote is not a T.
        return _Remote as T;
    }

    public void ProcessNetworkEvents(bool dispatch)
    {
        if (_Remote == null)
        {
            return;
        }
        if (dispatch)
        {
            _Remote.ProcessPackets();
        }
        // Checked again because a packet handler may have cleared the remote.
        if (_Remote != null)
        {
            _Ping.Update(Time.deltaTime);
        }
    }

    // a dropped connection: back to login when the server ended it, otherwise reconnect
    internal void RemoteDisconnected(IRemote remote)
    {
        // Reports from a remote that has already been replaced or cleared are ignored.
        if (remote != _Remote)
        {
            return;
        }
        ClearRemote();
        if (_ServerDisconnect)
        {
            _OnClose();
        }
        else
        {
            _OnReconnect();
        }
    }
}
