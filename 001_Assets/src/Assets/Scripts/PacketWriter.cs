using System.Collections.Generic;
using System.Text;

// Wire format of the game server connection:
//   Frame: [int32 length][uint16 packet id][payload], all integers little-endian;
//          length counts id + payload bytes.
//   Integers: each Write/Read at its own width (UInt8/Int8 1 byte, UInt16/Int16 2,
//             UInt32/Int32 4), all passed/returned as int.
//   String: uint16 byte count (0xFFFF = null), then UTF-8 bytes.
public class PacketWriter
{
    private readonly int _PacketId;
    private readonly List<byte> _Data = new List<byte>();

    public PacketWriter(int packetId)
    {
        _PacketId = packetId;
    }

    private void Write(long value, int size)
    {
        for (int i = 0; i < size; i++)
        {
            _Data.Add((byte)(value >> (8 * i)));
        }
    }

    public void WriteUInt8(int value)  { Write(value, 1); }
    public void WriteInt8(int value)   { Write(value, 1); }
    public void WriteUInt16(int value) { Write(value, 2); }
    public void WriteInt16(int value)  { Write(value, 2); }
    public void WriteUInt32(int value) { Write(value, 4); }
    public void WriteInt32(int value)  { Write(value, 4); }

    public void WriteString(string value)
    {
        if (value == null)
        {
            Write(0xFFFF, 2);
            return;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        Write(bytes.Length, 2);
        _Data.AddRange(bytes);
    }

    public byte[] ToFrame()
    {
        PacketWriter header = new PacketWriter(0);
        header.WriteInt32(2 + _Data.Count);
        header.WriteUInt16(_PacketId);
        header._Data.AddRange(_Data);
        return header._Data.ToArray();
    }
}
