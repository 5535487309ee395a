/*
 * Subclasses register handlers by packet id in _Mapper and send through BeginSend and EndSend; the
 * owning remote calls Connected, Disconnected and Dispatch.
 */
using System.Collections.Generic;

// Base of the packet codec: the handler table for received packets and the writer for sent ones.
public abstract class IPacket
{
    public delegate void Handler(int packet_id, PacketReader pr);

    /// <summary>
    /// Filled by subclasses, one handler per packet id.
    /// </summary>
    protected readonly Dictionary<int, Handler> _Mapper = new Dictionary<int, Handler>();

    private readonly IRemote _Owner;
    private PacketWriter _Writer;

    protected IPacket(IRemote remote)
    {
        _Owner = remote;
    }

    protected virtual void OnConnected()
    {
    }

    protected virtual void OnDisconnected()
    {
    }

    /// <summary>
    /// Only one message can be built at a time: a new BeginSend replaces any unsent writer, and
    /// EndSend must follow the writes.
    /// </summary>
    protected PacketWriter BeginSend(int packet_id)
    {
        _Writer = new PacketWriter(packet_id);
        return _Writer;
    }

    protected void EndSend()
    {
        _Owner.Send(_Writer.ToFrame());
        _Writer = null;
    }

    internal void Connected()
    {
        OnConnected();
    }

    internal void Disconnected()
    {
        OnDisconnected();
    }

    internal void Dispatch(PacketReader pr)
    {
        Handler handler;
        if (_Mapper.TryGetValue(pr.PacketId, out handler))
        {
            handler(pr.PacketId, pr);
        }
        else
        {
            // Frames with an unmapped id are skipped after a warning.
            UnityEngine.Debug.LogWarning("IPacket: no handler for packet " + pr.PacketId);
        }
    }
}
