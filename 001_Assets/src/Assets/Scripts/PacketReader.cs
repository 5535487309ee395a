/*
 * Cuts length-prefixed frames out of the shared receive buffer and reads little-endian integers
 * and strings from a frame's payload in order. A cursor tracks the position and throws on any read
 * past the end.
 */
using System;
using System.Collections.Generic;
using System.Text;

// Reads one frame of the wire format stated in PacketWriter.cs.
public class PacketReader
{
    private readonly int _PacketId;
    private readonly byte[] _Payload;
    private int _Pos = 0;

    public PacketReader(int packetId, byte[] payload)
    {
        _PacketId = packetId;
        _Payload = payload;
    }

    public int PacketId
    {
        get { return _PacketId; }
    }

    // removes and returns one whole frame from the front of buffer, or null if none is complete yet
    public static PacketReader ReadFrame(List<byte> buffer)
    {
        if (buffer.Count < 4)
        {
            return null;
        }
        // Example: header bytes 05 00 00 00 give length 5, so 9 bytes must be buffered: 4 for the
        // length, 2 for the id and 3 for the payload.
        int length = buffer[0] | (buffer[1] << 8) | (buffer[2] << 16) | (buffer[3] << 24);
        if (buffer.Count - 4 < length)
        {
            return null;
        }
        int packet_id = buffer[4] | (buffer[5] << 8);
        // The payload is the length minus the 2 id bytes; the whole frame is then removed from the
        // buffer.
        byte[] payload = buffer.GetRange(6, length - 2).ToArray();
        buffer.RemoveRange(0, 4 + length);
        return new PacketReader(packet_id, payload);
    }

    private long Read(int size)
    {
        if (_Pos + size > _Payload.Length)
        {
            throw new InvalidOperationException("PacketReader: read past the end of packet " + _PacketId);
        }
        long value = 0;
        for (int i = 0; i < size; i++)
        {
            // Bytes are combined low byte first.
            value |= (long)_Payload[_Pos + i] << (8 * i);
        }
        _Pos += size;
        return value;
    }

    public int ReadUInt8()  { return (int)Read(1); }
    /// <summary>
    /// The signed readers sign-extend: byte 0xFF reads as -1 from ReadInt8 and 255 from ReadUInt8.
    /// </summary>
    public int ReadInt8()   { return (sbyte)Read(1); }
    public int ReadUInt16() { return (int)Read(2); }
    public int ReadInt16()  { return (short)Read(2); }
    /// <summary>
    /// Values of 2^31 and above come out negative because the result is an int.
    /// </summary>
    public int ReadUInt32() { return (int)(uint)Read(4); }
    public int ReadInt32()  { return (int)Read(4); }

    public string ReadString()
    {
        int count = (int)Read(2);
        // A count of 0xFFFF marks a null string.
        if (count == 0xFFFF)
        {
            return null;
        }
        if (_Pos + count > _Payload.Length)
        {
            throw new InvalidOperationException("PacketReader: read past the end of packet " + _PacketId);
        }
        string value = Encoding.UTF8.GetString(_Payload, _Pos, count);
        _Pos += count;
        return value;
    }

    public void VerifyReadEnd()
    {
        // Throws if any payload byte is left unread, e.g. 2 unread bytes in a 10-byte payload.
        if (_Pos != _Payload.Length)
        {
            throw new InvalidOperationException("PacketReader: " + (_Payload.Length - _Pos) + " unread bytes in packet " + _PacketId);
        }
    }
}
