/*
 * Holds room data as plain fields: a room listing, a room with two seated players (p1 and p2), a
 * generic room description, and player counts per room cost. A ZENMEZORoom wraps one RoomData and
 * exposes it through Data.
 */
using UnityEngine;

public class ZENMEZORoom
{
    /// <summary>
    /// A room listing: owner details, game settings, whether a password is set, and a spect count.
    /// </summary>
    public class RoomData_
    {
        public int room_id;
        public int type;
        public int round;
        public int time;
        public string owner_login_type;
        public string owner_username;
        public string owner_name;
        public string owner_rank;
        public string owner_line_url;
        public int status;
        public bool password;
        public int spect;
        public int chip_use;
        public int board_round;
        public int stackchip;
    }

    /// <summary>
    /// Holds the owner's id, the settings, and both players' login type, name, rank and URL.
    /// </summary>
    public class SianRoomData
    {
        public int owner_id;
        public int chip_use;
        public int round;
        public int time;
        public string p1_login_type;
        public string p1_username;
        public string p1_name;
        public string p1_rank;
        public string p1_line_url;
        public string p2_login_type;
        public string p2_username;
        public string p2_name;
        public string p2_rank;
        public string p2_line_url;
    }

    /// <summary>
    /// Name and Password default to empty strings rather than null.
    /// </summary>
    public class RoomData
    {
        public int ID;
        public string Name = string.Empty;
        public int PlayerNum;
        public int PlayerMax;
        public int Cost;
        public int StartHand;
        public string Password = string.Empty;
    }

    public class PlayerCountData
    {
        public int RoomCost;
        public int PlayerCount;
    }

    private RoomData _Roomdata;
    /// <summary>
    /// Returns the same object that was passed to the constructor, so changes to its fields are
    /// visible through Data.
    /// </summary>
    public RoomData Data { get { return _Roomdata; } }

    /// <summary>
    /// Stores the given data as it is, including null.
    /// </summary>
    public ZENMEZORoom(RoomData rd)
    {
        _Roomdata = rd;
    }
}
