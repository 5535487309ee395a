using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using checker;
using Xunit;

public class ServerTests
{
    // a bare socket client speaking the packets Packet.cs sends
    class Client
    {
        readonly TcpClient _Tcp;
        readonly List<byte> _Buffer = new List<byte>();

        public Client(int port)
        {
            _Tcp = new TcpClient("127.0.0.1", port) { ReceiveTimeout = 5000 };
        }

        public void Send(PacketWriter pw)
        {
            _Tcp.GetStream().Write(pw.ToFrame());
        }

        public void Send(int id, params int[] u8)
        {
            PacketWriter pw = new PacketWriter(id);
            foreach (int v in u8) pw.WriteUInt8(v);
            Send(pw);
        }

        // the next packet with this id; packets before it are passed over
        public PacketReader Wait(int id)
        {
            byte[] chunk = new byte[4096];
            while (true)
            {
                PacketReader pr;
                while ((pr = PacketReader.ReadFrame(_Buffer)) != null)
                {
                    if (pr.PacketId == id) return pr;
                }
                int n = _Tcp.GetStream().Read(chunk, 0, chunk.Length);
                Assert.True(n > 0, "connection closed while waiting for packet " + id);
                _Buffer.AddRange(chunk.Take(n));
            }
        }

        public void Login(string id)
        {
            PacketWriter pw = new PacketWriter(0);
            pw.WriteUInt8(1);
            foreach (string s in new[] { "gt", null, id, "token", id, "", "" }) pw.WriteString(s);
            pw.WriteUInt8(0);
            foreach (string s in new[] { "1.0", "", null, "device-" + id }) pw.WriteString(s);
            Send(pw);
            Wait(16);  // SC_USER_DATA
            Wait(17);  // SC_USER_ENTER_LOBBY
            Wait(48);  // SC_LOBBY_ROOM_LIST
            Wait(58);  // SC_LOBBY_ROOM_SIAN_LIST
        }
    }

    [Fact]
    public void TwoPlayersMeetInARoomPlayAndTheResignEndsTheMatchForBoth()
    {
        ZenmezoServer server = new ZenmezoServer(0);
        server.Start();
        try
        {
            Client host = new Client(server.Port), guest = new Client(server.Port);
            host.Login("host");
            guest.Login("guest");

            PacketWriter create = new PacketWriter(20); // CS_USER_CREATE_ROOM: any slot, options 0, spectators open, black
            create.WriteInt32(0);
            foreach (int v in new[] { 1, 1, 1, 1, 1, 1, 1, 0 }) create.WriteUInt8(v);
            create.WriteString("");
            create.WriteUInt8(0);
            host.Send(create);
            host.Wait(18);                                   // SC_USER_ENTER_ROOM
            int slot = guest.Wait(64).ReadUInt32() - 1;      // SC_LOBBY_ROOM_ADD to the lobby

            PacketWriter join = new PacketWriter(19);        // CS_USER_JOIN_ROOM
            join.WriteUInt32(slot + 1);
            join.WriteString("");
            join.WriteUInt8(0); join.WriteUInt8(0); join.WriteUInt8(0);
            guest.Send(join);
            guest.Wait(18);
            Assert.Equal(2, host.Wait(112).ReadUInt8());     // SC_PLAYER_SIT: the guest on seat 1
            guest.Send(89);                                  // CS_PLAYER_READY
            host.Wait(116);
            host.Send(90);                                   // CS_PLAYER_START
            Assert.Equal(1, host.Wait(82).ReadUInt8());      // SC_GAME_TURN: seat 0 plays black first
            guest.Wait(82);

            // four moves, each relayed to the other player, the turn passing each time
            Client[] seats = { host, guest };
            List<ZENMEZOMove> history = new List<ZENMEZOMove>();
            for (int i = 0; i < 4; i++)
            {
                int turn = i % 2;
                ZENMEZOMove m = ZENMEZOBoard.LoadFromHistory(history, ZENMEZOBoard.BLACK).GetAllMove()[0];
                seats[turn].Send(80, m.Src + 1, m.Dst + 1, turn + 1);   // CS_PLAYER_MOVE
                PacketReader relayed = seats[1 - turn].Wait(85);          // SC_GAME_MAK_MOVE
                Assert.Equal(new[] { m.Src, m.Dst }, new[] { relayed.ReadUInt8() - 1, relayed.ReadUInt8() - 1 });
                history.Add(m);
                Assert.Equal(2 - turn, host.Wait(82).ReadUInt8());
                guest.Wait(82);
            }

            guest.Send(88);                                  // CS_REQUEST_GIVE_UP_MATCH
            Assert.Equal(1 | 8, host.Wait(83).ReadUInt8());  // SC_GAME_END_ROUND: seat 0 wins, the other left
            foreach (Client c in seats)
            {
                PacketReader end = c.Wait(84);               // SC_GAME_END_MATCH
                Assert.Equal(1, end.ReadUInt8());
                Assert.Equal(1 | 8, end.ReadUInt8());
            }
            PacketReader host_info = host.Wait(34), guest_info = guest.Wait(34);   // SC_USER_UPDATE_INFO
            Assert.Equal(new[] { 1, 0, 0, 0 }, Enumerable.Range(0, 4).Select(_ => host_info.ReadUInt32()).ToArray());
            Assert.Equal(new[] { 0, 0, 1, 1 }, Enumerable.Range(0, 4).Select(_ => guest_info.ReadUInt32()).ToArray());

            guest.Send(49, 0);                               // CS_REQUEST_HISTORY_INFO: the match is in the record
            PacketReader history_info = guest.Wait(20);
            Assert.Equal(1, history_info.ReadUInt16());
        }
        finally
        {
            server.Stop();
        }
    }
}
