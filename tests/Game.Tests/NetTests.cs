using System.Collections.Generic;
using Xunit;

public class NetFramingTests
{
    [Fact]
    public void FramesSurviveSplitsJoinsAndNullStrings()
    {
        PacketWriter a = new PacketWriter(288);
        a.WriteUInt32(-1);
        a.WriteInt8(-2);
        a.WriteString(null);
        a.WriteString("ไทย");
        PacketWriter b = new PacketWriter(10);
        byte[] fa = a.ToFrame(), fb = b.ToFrame();
        Assert.Equal(new byte[] { 2, 0, 0, 0, 10, 0 }, fb);

        // a split frame: nothing until its last byte arrives
        List<byte> buffer = new List<byte>(fa[..5]);
        Assert.Null(PacketReader.ReadFrame(buffer));
        buffer.AddRange(fa[5..^1]);
        Assert.Null(PacketReader.ReadFrame(buffer));
        // the rest, with a whole second frame in the same read
        buffer.Add(fa[^1]);
        buffer.AddRange(fb);

        PacketReader pr = PacketReader.ReadFrame(buffer);
        Assert.Equal(288, pr.PacketId);
        Assert.Equal(-1, pr.ReadUInt32());
        Assert.Equal(-2, pr.ReadInt8());
        Assert.Null(pr.ReadString());
        Assert.Equal("ไทย", pr.ReadString());
        pr.VerifyReadEnd();
        Assert.ThrowsAny<System.Exception>(() => pr.ReadUInt8());

        PacketReader pr2 = PacketReader.ReadFrame(buffer);
        Assert.Equal(10, pr2.PacketId);
        pr2.VerifyReadEnd();
        Assert.Empty(buffer);
        Assert.Null(PacketReader.ReadFrame(buffer));
    }
}
