/*
 * Client side of a binary message protocol for an online board game: it encodes outgoing requests
 * and decodes incoming server messages. The constructor registers one handler per server-to-client
 * id in the inherited _Mapper table. Each Recv method reads its fields in a fixed order from a
 * PacketReader, usually ends with VerifyReadEnd, and then passes plain values or data objects to
 * the shared Remote. Each Send method opens a message with BeginSend, writes its fields in wire
 * order and closes it with EndSend. Many indices travel shifted by one, so senders add 1 and
 * receivers subtract 1; a -1 index goes out as 0. A few handlers also write into singletons
 * (ZENMEZOGame, ZENMEZOStorage, PlayerPrefs) and push ladder points to a social leaderboard.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class Packet : IPacket
{
    // packet id
    private enum PacketId: int {
        /// <summary>
        /// Client ids are grouped by topic in blocks that start at multiples of 16: 0 for session,
        /// 16 for user actions, 48 for lobby requests, 80 for in-game actions.
        /// </summary>
        CS_LOGIN                    = 0,
        CS_PING_TIME                = 1,
        CS_COME_FROM_FB_INVITE      = 2,

        CS_USER_QUICK_JOIN_ROOM     = 16,
        CS_USER_LEAVE_ROOM          = 17,
        CS_USER_QUICK_JOIN_ROOM_LADDER = 18,
        CS_USER_JOIN_ROOM           = 19,
        CS_USER_CREATE_ROOM         = 20,
        CS_USER_PLAY_WITH_BOT       = 21,
        CS_USER_START_MATCHING_LADDER = 22,
        CS_USER_STOP_MATCHING_LADDER = 23,
        CS_USER_BUY_ITEM            = 24,
        CS_USER_REQUEST_FREE_ENERGY_TIME = 29,
        CS_USER_CLAIM_QUEST_REWARD  = 30,
        CS_USER_CHANGE_NAME         = 32,
        CS_USER_STARTER_ANSWER      = 33,
        CS_USER_RESET_STATS         = 34,
        CS_USER_UPDATE_QUEST        = 35,

        CS_REQUEST_ROOM_LIST        = 48,
        CS_REQUEST_HISTORY_INFO     = 49,
        CS_REQUEST_JOIN_SIAN_LOBBY  = 50,
        CS_REQUEST_LEAVE_SIAN_LOBBY = 51,
        CS_REQUEST_CHALLENGE_SIAN   = 52,
        CS_ACCEPT_CHALLENGE_SIAN    = 53,
        CS_REQUEST_RANKING_INFO     = 54,
        CS_REQUEST_USER_INFO        = 55,
        CS_REQUEST_RANKING_STATUS   = 56,
        CS_USER_START_MATCHING_SIANMODE = 57,
        CS_USER_STOP_MATCHING_SIANMODE = 58,
        CS_REQUEST_ROOM_SIAN_LIST   = 59,
        
        CS_USER_SPECTATOR_CONFIG    = 64,
        CS_USER_SPECTATOR_CONFIRM   = 65,

        CS_PLAYER_MOVE              = 80,
        CS_REQUEST_GIVE_UP          = 81,
        CS_REQUEST_DRAW             = 82,
        CS_ACCEPT_DRAW              = 83,
        CS_PLAYER_CLICK             = 84,
        CS_REQUEST_UNDO             = 85,
        CS_ACCEPT_UNDO              = 86,
        CS_PLAYER_INFO              = 87,
        CS_REQUEST_GIVE_UP_MATCH    = 88,
        CS_PLAYER_READY             = 89,
        CS_PLAYER_START             = 90,
        CS_REQUEST_MAK_HISTORY      = 91,
        CS_REQUEST_BUY_TIME         = 92,
        CS_OPPONENT_STATS         = 93,

        CS_FB_INVITE                = 128,
        CS_FB_SHARE_GET_TOKEN       = 129,

        CS_ITEM_USE                 = 144,

        CS_SHOW_EMOTION             = 256, 

        CS_REQUEST_MATCH_DATA       = 288,

        /// <summary>
        /// Server ids start again from 0. An SC value equal to a CS value names a different
        /// message, because only SC names are registered in PacketMapper.
        /// </summary>
        SC_DIALOG                   = 0,
        SC_DIALOG_CODE              = 1,
        SC_ERROR                    = 2,
        SC_ERROR_CODE               = 3,
        SC_ANNOUNCE                 = 4,
        SC_LUA_RESULT               = 5,
        SC_LUA_ERROR                = 6,
        SC_DIALOG_ERROR             = 7,
        SC_FORCE_UPDATE             = 8,
        SC_PING_CONFIG              = 9,
        SC_PING_TIME                = 10,
        SC_AUTOSHARE_CONFIG         = 11,
        SC_FREE_CHIP                = 12,
        SC_PERM                     = 13,
        SC_NEW_VERSION              = 14,

        SC_USER_DATA                = 16,
        SC_USER_ENTER_LOBBY         = 17,
        SC_USER_ENTER_ROOM          = 18,
        SC_USER_FIRST_LOGIN         = 19,
        SC_USER_HISTORY_INFO        = 20,
        SC_USER_FREE_ENERGY_TIME    = 21,
        SC_USER_SPECTATOR_ALLOW     = 22,
        SC_USER_SPECTATOR_ASK       = 23,
        SC_USER_UPDATE_CHIP         = 32,
        SC_USER_UPDATE_GOLD         = 33,
        SC_USER_UPDATE_INFO         = 34,
        SC_USER_UPDATE_VIP          = 35,
        SC_USER_UPDATE_ENERGY       = 36,
        SC_USER_UPDATE_EXP          = 37,
        SC_USER_UPDATE_EXP_MAX      = 38,
        SC_USER_UPDATE_LEVEL        = 39,
        SC_USER_UPDATE_DISPLAY_NAME = 40,
        SC_USER_UPDATE_LADDER_POINT = 41,
        SC_USER_UPDATE_STARTER_QUEST = 42,

        SC_LOBBY_ROOM_LIST          = 48,
        SC_SIAN_LOBBY_ENTER         = 49,
        SC_SIAN_LOBBY_USER_ADD      = 50,
        SC_SIAN_LOBBY_USER_REMOVE   = 51,
        SC_SIAN_LOBBY_ASK_CHALLENGE = 52,
        SC_SIAN_LOBBY_REJECT_CHALLENGE = 53,
        SC_SIAN_LOBBY_ROOM_ADD      = 54,
        SC_SIAN_LOBBY_ROOM_REMOVE   = 55,
        SC_LOBBY_RANKING_INFO       = 56,
        SC_LOBBY_RANKING_STATUS     = 57,
        SC_LOBBY_ROOM_SIAN_LIST     = 58,
        SC_LOBBY_ROOM_ADD           = 64,
        SC_LOBBY_ROOM_REMOVE        = 65,
        SC_LOBBY_ROOM_UPDATE        = 66,
        SC_LOBBY_ROOM_UPDATE_SPECTATOR   = 67,
        SC_LOBBY_ROOM_SIAN_ADD      = 68,
        SC_LOBBY_ROOM_SIAN_REMOVE   = 69,
        SC_LOBBY_ROOM_SIAN_UPDATE   = 70,
        SC_LOBBY_ROOM_SIAN_UPDATE_SPECTATOR = 71,
        SC_LOBBY_ROOM_UPDATE_BOARD_ROUND = 72,
        SC_LOBBY_ROOM_UPDATE_CHIPSTACK   = 73,

        SC_GAME_DATA                = 80,
        SC_GAME_START               = 81,
        SC_GAME_TURN                = 82,
        SC_GAME_END_ROUND           = 83,
        SC_GAME_END_MATCH           = 84,
        SC_GAME_MAK_MOVE            = 85,
        SC_GAME_ASK_DRAW            = 86,
        SC_GAME_MAK_CLICK           = 87,
        SC_GAME_ASK_UNDO            = 88,
        SC_GAME_UNDO                = 89,
        SC_GAME_REJECT_DRAW         = 90,
        SC_GAME_REJECT_UNDO         = 91,
        SC_GAME_MAK_HISTORY         = 92,
        SC_GAME_EAT_STEP            = 93,
        SC_GAME_UPDATE_SPECTATORS   = 96,

        SC_PLAYER_SIT               = 112,
        SC_PLAYER_STAND             = 114,
        SC_PLAYER_INFO              = 115,
        SC_PLAYER_READY             = 116,
        SC_OPPONENT_STATS           = 117,

        SC_PLAYER_UPDATE_TIME       = 128,
        SC_PLAYER_ONLINE_STATUS     = 129,
        SC_PLAYER_UPDATE_COLOR      = 130,

        SC_SHOP_DATA                        = 144,
        SC_LOGIN_BONUS_DATA                 = 145,
        SC_LOGIN_BONUS_RECIEVE              = 146,
        SC_SIANBET_DATA                     = 147,
        SC_CREATEROOM_DATA                  = 148,

        SC_INVENTORY_UPDATE          = 160,
        SC_EQUIPMENT_UPDATE          = 161,
        SC_QUEST_UPDATE              = 162,

        SC_FB_INVITE_NOTIFY         = 176,
        SC_FB_SHARE_TOKEN           = 177,
        SC_FB_SHARE_NOTIFY          = 178,

        SC_SHOW_EMOTION             = 208,

        SC_LADDER_START_MATCHING    = 240,
        SC_LADDER_STOP_MATCHING     = 241,
        SC_LADDER_FOUND_MATCHING    = 242,
        SC_LADDER_ASK_FOR_BOT       = 243,
        SC_LADDER_CANT_MATCHING     = 244,

        /// <summary>
        /// SC_MATCH_DATA shares 288 with CS_REQUEST_MATCH_DATA, so the two pair up by number in
        /// opposite directions.
        /// </summary>
        SC_MATCH_DATA               = 288,
    }

    /// <summary>
    /// The Remote that decoded data is forwarded to and that connection events are passed on to. It
    /// is set once in the constructor and not replaced anywhere in this class.
    /// </summary>
    private Remote _Remote;

    /// <summary>
    /// The base class receives the same Remote. PacketMapper runs as the last step, after _Remote
    /// is assigned, so a registered handler never sees an unset _Remote once construction is done.
    /// </summary>
    public Packet(Remote remote) : base(remote)
    {
        _Remote = remote;

        // register packet
        PacketMapper();
    }

    /// <summary>
    /// Connection events from the base class are passed straight through to Remote; nothing in this
    /// class changes state on connect or disconnect.
    /// </summary>
    protected override void OnConnected()
    {
        _Remote.OnConnected();
    }

    protected override void OnDisconnected()
    {
        _Remote.OnDisconnected();
    }

    /// <summary>
    /// Fills the inherited _Mapper, keyed by the int value of each SC id, with methods that take
    /// the id and a PacketReader. Every SC name in the enum is registered exactly once, and no two
    /// SC names share a number, so no entry overwrites another. Calling this again just reassigns
    /// the same handlers. CS ids never appear here because the client only sends them.
    /// </summary>
    public void PacketMapper()
    {
        // SC
        _Mapper[(int)PacketId.SC_DIALOG]                     = RecvDialog;
        _Mapper[(int)PacketId.SC_DIALOG_ERROR]               = RecvDialogError;
        _Mapper[(int)PacketId.SC_FORCE_UPDATE]               = RecvForceUpdate;
        _Mapper[(int)PacketId.SC_DIALOG_CODE]                = RecvDialogCode;
        _Mapper[(int)PacketId.SC_ERROR]                      = RecvError;
        _Mapper[(int)PacketId.SC_ERROR_CODE]                 = RecvErrorCode;
        _Mapper[(int)PacketId.SC_ANNOUNCE]                   = RecvAnnounce;
        _Mapper[(int)PacketId.SC_LUA_RESULT]                 = RecvLUAResult;
        _Mapper[(int)PacketId.SC_LUA_ERROR]                  = RecvLUAError;

        _Mapper[(int)PacketId.SC_PING_CONFIG]                = RecvPingConfig;
        _Mapper[(int)PacketId.SC_PING_TIME]                  = RecvPingTime;
        _Mapper[(int)PacketId.SC_AUTOSHARE_CONFIG]           = RecvAutoShareConfig;
        _Mapper[(int)PacketId.SC_FREE_CHIP]                  = RecvFreeChip;
        _Mapper[(int)PacketId.SC_PERM]                       = RecvPermission;
        _Mapper[(int)PacketId.SC_NEW_VERSION]                = RecvNewVersion;

        _Mapper[(int)PacketId.SC_USER_DATA]                  = RecvUserData;
        _Mapper[(int)PacketId.SC_USER_ENTER_LOBBY]           = RecvUserEnterLobby;
        _Mapper[(int)PacketId.SC_USER_ENTER_ROOM]            = RecvUserEnterRoom;
        _Mapper[(int)PacketId.SC_USER_FIRST_LOGIN]           = RecvUserFirstLogin;
        _Mapper[(int)PacketId.SC_USER_HISTORY_INFO]          = RecvUserHistoryInfo;
        _Mapper[(int)PacketId.SC_USER_FREE_ENERGY_TIME]      = RecvUserFreeEnergyTime;
        _Mapper[(int)PacketId.SC_USER_SPECTATOR_ALLOW]       = RecvUserSpectatorAllow;
        _Mapper[(int)PacketId.SC_USER_SPECTATOR_ASK]       = RecvUserSpectatorAsk;
        _Mapper[(int)PacketId.SC_USER_UPDATE_CHIP]           = RecvUserUpdateChip;
        _Mapper[(int)PacketId.SC_USER_UPDATE_GOLD]           = RecvUserUpdateGold;
        _Mapper[(int)PacketId.SC_USER_UPDATE_INFO]           = RecvUserUpdateInfo;
        _Mapper[(int)PacketId.SC_USER_UPDATE_VIP]            = RecvUserUpdateVIP;
        _Mapper[(int)PacketId.SC_USER_UPDATE_ENERGY]         = RecvUserUpdateEnergy;
        _Mapper[(int)PacketId.SC_USER_UPDATE_EXP]            = RecvUserUpdateExp;
        _Mapper[(int)PacketId.SC_USER_UPDATE_EXP_MAX]        = RecvUserUpdateExpMax;
        _Mapper[(int)PacketId.SC_USER_UPDATE_LEVEL]          = RecvUserUpdateLevel;
        _Mapper[(int)PacketId.SC_USER_UPDATE_DISPLAY_NAME]   = RecvUserUpdateDisplayName;
        _Mapper[(int)PacketId.SC_USER_UPDATE_LADDER_POINT]   = RecvUserUpdateLadderPoint;
        _Mapper[(int)PacketId.SC_USER_UPDATE_STARTER_QUEST]  = RecvUserUpdateStarterQuest;

        _Mapper[(int)PacketId.SC_LOBBY_ROOM_LIST]            = RecvLobbyRoomList;
        _Mapper[(int)PacketId.SC_SIAN_LOBBY_ENTER]           = RecvEnterSianLobby;
        _Mapper[(int)PacketId.SC_SIAN_LOBBY_USER_ADD]        = RecvSianLobbyUserAdd;
        _Mapper[(int)PacketId.SC_SIAN_LOBBY_USER_REMOVE]     = RecvSianLobbyUserRemove;
        _Mapper[(int)PacketId.SC_SIAN_LOBBY_ASK_CHALLENGE]   = RecvSianLobbyAskChallenge;
        _Mapper[(int)PacketId.SC_SIAN_LOBBY_REJECT_CHALLENGE] = RecvSianLobbyRejectChallenge;
        _Mapper[(int)PacketId.SC_SIAN_LOBBY_ROOM_ADD]         = RecvSianLobbyRoomAdd;
        _Mapper[(int)PacketId.SC_SIAN_LOBBY_ROOM_REMOVE]      = RecvSianLobbyRoomRemove;
        _Mapper[(int)PacketId.SC_LOBBY_RANKING_INFO]         = RecvLobbyRankingInfo;
        _Mapper[(int)PacketId.SC_LOBBY_RANKING_STATUS]       = RecvLobbyRankingStatus;
        _Mapper[(int)PacketId.SC_LOBBY_ROOM_SIAN_LIST]      = RecvLobbyRoomSianList;
        _Mapper[(int)PacketId.SC_LOBBY_ROOM_ADD]             = RecvLobbyRoomAdd;
        _Mapper[(int)PacketId.SC_LOBBY_ROOM_REMOVE]          = RecvLobbyRoomRemove;
        _Mapper[(int)PacketId.SC_LOBBY_ROOM_UPDATE]          = RecvLobbyRoomUpdate;
        _Mapper[(int)PacketId.SC_LOBBY_ROOM_UPDATE_SPECTATOR]       = RecvLobbyRoomUpdateSpectator;
        _Mapper[(int)PacketId.SC_LOBBY_ROOM_SIAN_ADD]        = RecvLobbyRoomSianAdd;
        _Mapper[(int)PacketId.SC_LOBBY_ROOM_SIAN_REMOVE]     = RecvLobbyRoomSianRemove;
        _Mapper[(int)PacketId.SC_LOBBY_ROOM_SIAN_UPDATE]     = RecvLobbyRoomSianUpdate;
        _Mapper[(int)PacketId.SC_LOBBY_ROOM_SIAN_UPDATE_SPECTATOR] = RecvLobbyRoomSianUpdateSpectator;
        _Mapper[(int)PacketId.SC_LOBBY_ROOM_UPDATE_BOARD_ROUND] = RecvLobbyRoomUpdateBoardRound;
        _Mapper[(int)PacketId.SC_LOBBY_ROOM_UPDATE_CHIPSTACK] = RecvLobbyRoomUpdateChipStack;

        _Mapper[(int)PacketId.SC_GAME_DATA]                  = RecvGameData;
        _Mapper[(int)PacketId.SC_GAME_START]                 = RecvGameStart;
        _Mapper[(int)PacketId.SC_GAME_TURN]                  = RecvGameTurn;
        _Mapper[(int)PacketId.SC_GAME_END_ROUND]             = RecvGameEndRound;
        _Mapper[(int)PacketId.SC_GAME_END_MATCH]             = RecvGameEndMatch;
        _Mapper[(int)PacketId.SC_GAME_MAK_MOVE]              = RecvGameMakMove;
        _Mapper[(int)PacketId.SC_GAME_ASK_DRAW]              = RecvGameAskDraw;
        _Mapper[(int)PacketId.SC_GAME_MAK_CLICK]             = RecvGameMakClick;
        _Mapper[(int)PacketId.SC_GAME_ASK_UNDO]             = RecvGameAskUndo;
        _Mapper[(int)PacketId.SC_GAME_UNDO]                 = RecvGameUndo;
        _Mapper[(int)PacketId.SC_GAME_REJECT_DRAW]          = RecvGameRejectDraw;
        _Mapper[(int)PacketId.SC_GAME_REJECT_UNDO]          = RecvGameRejectUndo;
        _Mapper[(int)PacketId.SC_GAME_MAK_HISTORY]          = RecvGameMakHistory;
        _Mapper[(int)PacketId.SC_GAME_EAT_STEP]             = RecvGameEatStep;
        _Mapper[(int)PacketId.SC_GAME_UPDATE_SPECTATORS]    = RecvGameUpdateSpectators;

        _Mapper[(int)PacketId.SC_PLAYER_SIT]                 = RecvPlayerSit;
        _Mapper[(int)PacketId.SC_PLAYER_STAND]               = RecvPlayerStand;
        _Mapper[(int)PacketId.SC_PLAYER_INFO]                = RecvPlayerInfo;
        _Mapper[(int)PacketId.SC_PLAYER_READY]               = RecvPlayerReady;
        _Mapper[(int)PacketId.SC_OPPONENT_STATS]       = RecvOpponentStats;

        _Mapper[(int)PacketId.SC_PLAYER_UPDATE_TIME]         = RecvPlayerUpdateTime;
        _Mapper[(int)PacketId.SC_PLAYER_ONLINE_STATUS]       = RecvPlayerOnlineStatus;
        _Mapper[(int)PacketId.SC_PLAYER_UPDATE_COLOR]        = RecvPlayerUpdateColor;

        _Mapper[(int)PacketId.SC_SHOP_DATA]                  = RecvShopData;
        _Mapper[(int)PacketId.SC_LOGIN_BONUS_DATA]           = RecvLoginBonusData;
        _Mapper[(int)PacketId.SC_LOGIN_BONUS_RECIEVE]        = RecvLoginBonusRecieve;
        _Mapper[(int)PacketId.SC_SIANBET_DATA]               = RecvSianBetData;
        _Mapper[(int)PacketId.SC_CREATEROOM_DATA]            = RecvCreateRoomData;

        _Mapper[(int)PacketId.SC_INVENTORY_UPDATE]           = RecvInventoryUpdate;
        _Mapper[(int)PacketId.SC_EQUIPMENT_UPDATE]           = RecvEquipmentUpdate;
        _Mapper[(int)PacketId.SC_QUEST_UPDATE]               = RecvQuestUpdate;

        _Mapper[(int)PacketId.SC_FB_INVITE_NOTIFY]          = RecvFBInviteNotity;
        _Mapper[(int)PacketId.SC_FB_SHARE_TOKEN]            = RecvFBShareToken;
        _Mapper[(int)PacketId.SC_FB_SHARE_NOTIFY]            = RecvFBShareNotity;

        _Mapper[(int)PacketId.SC_SHOW_EMOTION]            = RecvShowEmotion;

        _Mapper[(int)PacketId.SC_LADDER_START_MATCHING]     = RecvLadderStartMatching;
        _Mapper[(int)PacketId.SC_LADDER_STOP_MATCHING]      = RecvLadderStopMatching;
        _Mapper[(int)PacketId.SC_LADDER_FOUND_MATCHING]     = RecvLadderFoundMatching;
        _Mapper[(int)PacketId.SC_LADDER_ASK_FOR_BOT]        = RecvLadderAskForBot;
        _Mapper[(int)PacketId.SC_LADDER_CANT_MATCHING]      = RecvLadderCantMatching;

        _Mapper[(int)PacketId.SC_MATCH_DATA]                 = RecvMatchData;
    }

    /// <summary>
    /// A constant byte 1 leads the body, followed by strings. The wire order differs from the
    /// parameter order: platform comes right after login_type, and the connect status byte and
    /// AppConfig.BundleVersion sit between last_name and gender. The status enum is cast to int and
    /// written as one byte.
    /// </summary>
    public void SendLogin(string login_type, string user, string passwd, string first_name, string middle_name, string last_name, string platform, string gender, GameNetwork.ConnectStatus status, string lineurl, string client_id)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_LOGIN);
        pw.WriteUInt8(1);
        pw.WriteString(login_type);
        pw.WriteString(platform);
        pw.WriteString(user);
        pw.WriteString(passwd);
        pw.WriteString(first_name);
        pw.WriteString(middle_name);
        pw.WriteString(last_name);
        pw.WriteUInt8((int)status);
        pw.WriteString(AppConfig.BundleVersion);
        pw.WriteString(gender);
        pw.WriteString(lineurl);
        pw.WriteString(client_id);
        EndSend();
    }

    /// <summary>
    /// Requests without arguments send only the id. The writer is fetched, but nothing is written
    /// between BeginSend and EndSend.
    /// </summary>
    public void SendPingTime()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_PING_TIME);
        EndSend();
    }

    public void SendComeFromFBInvite(){
        PacketWriter pw = BeginSend((int)PacketId.CS_COME_FROM_FB_INVITE);
        EndSend();
    }

    /// <summary>
    /// cost_index and basic_mode go out as raw bytes with no +1 shift, unlike the indices in
    /// SendUserCreateRoom and SendUserBuyItem.
    /// </summary>
    public void SendUserQuickJoinRoom(int cost_index, int basic_mode = 0)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_QUICK_JOIN_ROOM);
        pw.WriteUInt8(cost_index);
        pw.WriteUInt8(basic_mode);
        EndSend();
    }

    public void SendUserLeaveRoom()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_LEAVE_ROOM);
        EndSend();
    }

    public void SendUserQuickJoinRoomLadder()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_QUICK_JOIN_ROOM_LADDER);
        EndSend();
    }

    /// <summary>
    /// room_key and color_index are shifted up by one. The default color -1 is sent as 0, color 0
    /// as 1, and room key 0 as 1. RecvLobbyRoomAdd and its siblings subtract 1 from incoming keys,
    /// so a key taken from them can be passed here unchanged. accept_request and mode are written
    /// unshifted, and the password defaults to an empty string.
    /// </summary>
    public void SendUserJoinRoom(int room_key, string password = "", int color_index = -1, int accept_request = 0, int mode = 0)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_JOIN_ROOM);
        pw.WriteUInt32(room_key + 1);
        pw.WriteString(password);
        pw.WriteUInt8(color_index + 1);
        pw.WriteUInt8(accept_request);
		pw.WriteUInt8(mode);
        EndSend();
    }

    /// <summary>
    /// room_slot and every *_index value are shifted by one; spectator, room_type and mode are not.
    /// With the defaults, color_index -1 is sent as 0. room_slot is written as a signed Int32,
    /// whereas SendUserJoinRoom writes its key as UInt32. The password string sits between
    /// room_type and mode.
    /// </summary>
    public void SendUserCreateRoom(int room_slot, int cost_index, int time_index, int time_add_index, int round_index, int point_index, int spectator, int color_index = -1, int room_type = 0, string password = "", int mode = 0)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_CREATE_ROOM);
        pw.WriteInt32(room_slot + 1);
        pw.WriteUInt8(cost_index + 1);
        pw.WriteUInt8(time_index + 1);
		pw.WriteUInt8(time_add_index + 1);
        pw.WriteUInt8(round_index + 1);
        pw.WriteUInt8(point_index + 1);
        pw.WriteUInt8(spectator);
        pw.WriteUInt8(color_index + 1);
        pw.WriteUInt8(room_type);
        pw.WriteString(password);
		pw.WriteUInt8(mode);
        EndSend();
    }

    public void SendPlayerPlayWithBot()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_PLAY_WITH_BOT);
        EndSend();
    }

    public void SendUserStartMatchingLadder()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_START_MATCHING_LADDER);
        EndSend();
    }

    public void SendUserStopMatchingLadder()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_STOP_MATCHING_LADDER);
        EndSend();
    }

    /// <summary>
    /// tab and index are zero-based here and each is sent plus one. Tab 0, index 2 goes out as
    /// bytes 1 and 3.
    /// </summary>
    public void SendUserBuyItem(int tab, int index)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_BUY_ITEM);
        pw.WriteUInt8(tab + 1);
        pw.WriteUInt8(index + 1);
        EndSend();
    }

    public void SendUserRequestFreeEnergyTime()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_REQUEST_FREE_ENERGY_TIME);
        EndSend();
    }

    /// <summary>
    /// The quest id is sent unshifted as a 16-bit value. This matches the 16-bit ids read back in
    /// ReadDataQuest and RecvQuestUpdate.
    /// </summary>
    public void SendUserClaimQuestReward(int quest_id){
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_CLAIM_QUEST_REWARD);
        pw.WriteUInt16(quest_id);
        EndSend();
    }

    public void SendUserChangeName(string name)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_CHANGE_NAME);
        pw.WriteString(name);
        EndSend();
    }

    /// <summary>
    /// The answer is sent plus one as a signed byte. RecvUserData applies the reverse shift when it
    /// reads StarterAnswer, so a 0 byte from the server becomes -1 there.
    /// </summary>
    public void SendUserStarterAnswer(int answer)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_STARTER_ANSWER);
        pw.WriteInt8(answer + 1);
        EndSend();
    }

    public void SendUserResetStatus(){
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_RESET_STATS);
        EndSend();
    }

    /// <summary>
    /// The code is written as a signed byte without any shift.
    /// </summary>
    public void SendUserUpdateQuest(int code){
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_UPDATE_QUEST);
        pw.WriteInt8(code);
        EndSend();
    }

    public void SendRequestRoomList()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_REQUEST_ROOM_LIST);
        EndSend();
    }

    /// <summary>
    /// loadmore is passed through as one unshifted byte.
    /// </summary>
    public void SendRequestHistoryInfo(int loadmore)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_REQUEST_HISTORY_INFO);
        pw.WriteUInt8(loadmore);
        EndSend();
    }

    public void SendRequestJoinSianLobby()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_REQUEST_JOIN_SIAN_LOBBY);
        EndSend();
    }

    public void SendRequestLeaveSianLobby()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_REQUEST_LEAVE_SIAN_LOBBY);
        EndSend();
    }

    /// <summary>
    /// Both the target user and the bet are written as 32-bit unsigned values, with no shift.
    /// </summary>
    public void SendRequestChallengeSian(int user_id, int bet_chip)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_REQUEST_CHALLENGE_SIAN);
        pw.WriteUInt32(user_id);
        pw.WriteUInt32(bet_chip);
        EndSend();
    }

    /// <summary>
    /// result comes first as a byte and the user id second, the reverse of the field order in
    /// SendRequestChallengeSian.
    /// </summary>
    public void SendAcceptChallengeSian(int result, int user_id)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_ACCEPT_CHALLENGE_SIAN);
        pw.WriteUInt8(result);
        pw.WriteUInt32(user_id);
        EndSend();
    }

    /// <summary>
    /// type is one unshifted byte.
    /// </summary>
    public void SendRankingInfo(int type)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_REQUEST_RANKING_INFO);
        pw.WriteUInt8(type);
        EndSend();
    }

    public void SendUserInfo(int user_id)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_REQUEST_USER_INFO);
        pw.WriteUInt32(user_id);
        EndSend();
    }

    /// <summary>
    /// Sends the user ids of a ranking list: a one-byte count first, then one UInt32 per entry in
    /// list order. RecvLobbyRankingStatus later applies online flags to its cached list by index,
    /// so the flags line up only if this list has the same order as that cached list. list must not
    /// be null, because Count is read right after BeginSend.
    /// </summary>
    public void SendRankingStatus(List<ZENMEZOGame.ObjectData> list) {
        PacketWriter pw = BeginSend((int)PacketId.CS_REQUEST_RANKING_STATUS);
        
        int count = list.Count;
        pw.WriteUInt8(count);
        for(int i=0;i<count;i++){
            pw.WriteUInt32(list[i].UserID);
        }
        EndSend();
    }

    /// <summary>
    /// bet_choice is an index shifted by one, so choice 0 goes out as 1.
    /// </summary>
    public void SendUserStartMatchingSianMode(int bet_choice)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_START_MATCHING_SIANMODE);
        pw.WriteUInt8(bet_choice + 1);
        EndSend();
    }

    public void SendUserStopMatchingSianMode()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_STOP_MATCHING_SIANMODE);
        EndSend();
    }

    public void SendRequestRoomSianList()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_REQUEST_ROOM_SIAN_LIST);
        EndSend();
    }

    public void SendUserSpectatorConfig()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_SPECTATOR_CONFIG);
        EndSend();
    }

    /// <summary>
    /// mode is sent unshifted. The config request above carries no data at all.
    /// </summary>
    public void SendUserSpectatorConfirm(int mode)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_USER_SPECTATOR_CONFIRM);
        pw.WriteUInt8(mode);
        EndSend();
    }

    /// <summary>
    /// src, dst and seat are zero-based here and each is sent plus one. A move from 0 to 5 in seat
    /// 1 writes 1, 6, 2. RecvGameData and ReadMatchData undo the same shift when they read moves
    /// back.
    /// </summary>
    public void SendPlayerMove(int src, int dst, int seat)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_PLAYER_MOVE);
        pw.WriteUInt8(src + 1);
        pw.WriteUInt8(dst + 1);
        pw.WriteUInt8(seat + 1);
        EndSend();
    }

    public void SendPlayerRequestGiveUp()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_REQUEST_GIVE_UP);
        EndSend();
    }

    public void SendPlayerRequestDraw()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_REQUEST_DRAW);
        EndSend();
    }

    public void SendPlayerAcceptDraw(int result)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_ACCEPT_DRAW);
        pw.WriteUInt8(result);
        EndSend();
    }

    /// <summary>
    /// movetype and pos go out unshifted. RecvGameMakClick also reads its two bytes back unshifted.
    /// </summary>
    public void SendPlayerClick(int movetype, int pos)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_PLAYER_CLICK);
        pw.WriteUInt8(movetype);
        pw.WriteUInt8(pos);
        EndSend();
    }
    public void SendPlayerRequestUndo()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_REQUEST_UNDO);
        EndSend();
    }

    public void SendPlayerAcceptUndo(int result)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_ACCEPT_UNDO);
        pw.WriteUInt8(result);
        EndSend();
    }

    /// <summary>
    /// seat is shifted by one, like the seat in SendPlayerMove.
    /// </summary>
    public void SendPlayerInfo(int seat)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_PLAYER_INFO);
        pw.WriteUInt8(seat + 1);
        EndSend();
    }

    public void SendPlayerRequestGiveUpMatch()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_REQUEST_GIVE_UP_MATCH);
        EndSend();
    }

    public void SendPlayerReady()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_PLAYER_READY);
        EndSend();
    }

    public void SendPlayerStart()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_PLAYER_START);
        EndSend();
    }

    /// <summary>
    /// With the default 0, a zero byte is still written, so this body is never empty.
    /// </summary>
    public void SendPlayerRequestMakHistory(int accept_request = 0)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_REQUEST_MAK_HISTORY);
        pw.WriteUInt8(accept_request);
        EndSend();
    }

    public void SendPlayerRequesBuyTime()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_REQUEST_BUY_TIME);
        EndSend();
    }

    public void SendOpponentStats()
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_OPPONENT_STATS);
        EndSend();
    }

    public void SendFBInvite()
    {
        PacketWriter pw =  BeginSend((int)PacketId.CS_FB_INVITE);
        EndSend();
    }

    public void SendFBShareGetToken(){
        PacketWriter pw =  BeginSend((int)PacketId.CS_FB_SHARE_GET_TOKEN);
        EndSend();
    }

    /// <summary>
    /// slot is shifted by one into a 16-bit field. RecvInventoryUpdate mirrors this by reading a
    /// 16-bit slot and subtracting one. seat defaults to 0 and is sent as is.
    /// </summary>
    public void SendItemUse(int slot, int seat = 0){
        PacketWriter pw = BeginSend((int)PacketId.CS_ITEM_USE);
        pw.WriteUInt16(slot + 1);
        pw.WriteUInt8(seat);
        EndSend();
    }

    public void SendShowEmotion(int emotion_id)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_SHOW_EMOTION);
        pw.WriteUInt8(emotion_id);
        EndSend();
    }

    /// <summary>
    /// game_id goes out as UInt32 and round as one byte, both unshifted. These widths match game_id
    /// and round in ReadMatchInfo.
    /// </summary>
    public void SendRequestMatchData(int game_id, int round)
    {
        PacketWriter pw = BeginSend((int)PacketId.CS_REQUEST_MATCH_DATA);
        pw.WriteUInt32(game_id);
        pw.WriteUInt8(round);
        EndSend();
    }

    

    /// <summary>
    /// Reads the short public profile used in the Sian lobby user list and in match data: seven
    /// fields, then LineUrl last. ReadDataObject2 has the same prefix with ladder point and online
    /// flag inserted before LineUrl, so the two readers cannot be swapped on the same message.
    /// </summary>
    private ZENMEZOGame.ObjectData ReadDataObject(PacketReader pr)
    {
        ZENMEZOGame.ObjectData data = new ZENMEZOGame.ObjectData();
        data.LoginType   = pr.ReadString();
        data.UserID      = pr.ReadUInt32();
        data.UserName    = pr.ReadString();
        data.DisplayName = pr.ReadString();
        data.FirstName   = pr.ReadString();
        data.LastName    = pr.ReadString();
        data.LadderName  = pr.ReadString();
        data.LineUrl     = pr.ReadString();
        return data;
    }

    /// <summary>
    /// Ranking variant of ReadDataObject. After LadderName it reads a UInt32 ladder point and an
    /// online byte, where only 1 counts as online, and then LineUrl.
    /// </summary>
    private ZENMEZOGame.ObjectData ReadDataObject2(PacketReader pr)
    {
        ZENMEZOGame.ObjectData data = new ZENMEZOGame.ObjectData();
        data.LoginType   = pr.ReadString();
        data.UserID      = pr.ReadUInt32();
        data.UserName    = pr.ReadString();
        data.DisplayName = pr.ReadString();
        data.FirstName   = pr.ReadString();
        data.LastName    = pr.ReadString();
        data.LadderName  = pr.ReadString();
        data.LadderPoint = pr.ReadUInt32();
        data.Online      = pr.ReadUInt8() == 1;
        data.LineUrl     = pr.ReadString();
        return data;
    }

    /// <summary>
    /// Reads one seated player. The five bot fields are present only when the bot byte is 1. For a
    /// human, the reader goes straight from the bot flag to the time field and the bot members keep
    /// their defaults. Time arrives in hundredths, so 4550 becomes CurTime 45.5. Each boolean byte
    /// is true only when it is exactly 1.
    /// </summary>
    private ZENMEZOGamePlayer.GamePlayerData ReadDataPlayer(PacketReader pr)
    {
        ZENMEZOGamePlayer.GamePlayerData data = new ZENMEZOGamePlayer.GamePlayerData();
        data.LoginType   = pr.ReadString();
        data.UserID      = pr.ReadUInt32();
        data.UserName    = pr.ReadString();
        data.DisplayName = pr.ReadString();
        data.FirstName   = pr.ReadString();
        data.LastName    = pr.ReadString();
        data.LadderName  = pr.ReadString();
        data.Color       = pr.ReadUInt8();
        data.Bot         = pr.ReadUInt8() == 1;
        if(data.Bot)
        {
            data.BotIdx     = pr.ReadUInt8();
            data.BotTime    = pr.ReadUInt8();
            data.BotDepth   = pr.ReadUInt8();
            data.BotEasyMode= pr.ReadUInt8() == 1;
            data.BotRandom  = pr.ReadUInt16();
        }
        // The bot block above must be skipped or read exactly as flagged; otherwise this time
        // value and every field after it would be read from the wrong bytes.
        int cur_time = pr.ReadUInt32();
        data.CurTime     = cur_time / 100f;
        data.Online      = pr.ReadUInt8() == 1;
        data.Host        = pr.ReadUInt8() == 1;
        data.Ready       = pr.ReadUInt8() == 1; 
        data.MakThemeID  = pr.ReadUInt16(); 
        data.TableThemeID= pr.ReadUInt16();
        data.LineUrl     = pr.ReadString();
        return data;
    }

    /// <summary>
    /// Reads one normal room. status is sent shifted by one, so a 0 byte yields -1 and 1 yields 0.
    /// password is decoded only as a flag that is true for byte 1.
    /// </summary>
    private ZENMEZORoom.RoomData_ ReadDataRoom(PacketReader pr)
    {
        ZENMEZORoom.RoomData_ data = new ZENMEZORoom.RoomData_();
        data.room_id            = pr.ReadUInt32();
        data.type               = pr.ReadUInt8();
        data.round              = pr.ReadUInt8();
        data.time               = pr.ReadUInt32();
        data.owner_login_type   = pr.ReadString();
        data.owner_username     = pr.ReadString();
        data.owner_name         = pr.ReadString();
        data.owner_rank         = pr.ReadString();
        data.status             = pr.ReadUInt8() - 1;
        data.password           = pr.ReadUInt8() == 1;
        data.spect              = pr.ReadUInt8();
        data.owner_line_url     = pr.ReadString();
        data.board_round        = pr.ReadUInt8();
        return data;
    }

     /// <summary>
     /// Reads a room listed in the Sian lobby; RecvEnterSianLobby later keys it by owner_id. Both
     /// players' names and ranks come first, and their two LineUrl strings come last as a pair.
     /// </summary>
     private ZENMEZORoom.SianRoomData ReadDataSianRoom(PacketReader pr)
    {
        ZENMEZORoom.SianRoomData data = new ZENMEZORoom.SianRoomData();
        data.owner_id           = pr.ReadUInt32();
        data.chip_use           = pr.ReadUInt32();
        data.round              = pr.ReadUInt8();
        data.time               = pr.ReadUInt32();
        data.p1_login_type      = pr.ReadString();
        data.p1_username        = pr.ReadString();
        data.p1_name            = pr.ReadString();
        data.p1_rank            = pr.ReadString();
        data.p2_login_type      = pr.ReadString();
        data.p2_username        = pr.ReadString();
        data.p2_name            = pr.ReadString();
        data.p2_rank            = pr.ReadString();
        data.p1_line_url        = pr.ReadString();
        data.p2_line_url        = pr.ReadString();
        return data;
    }

    /// <summary>
    /// Same layout as ReadDataRoom up to owner_line_url. chip_use is then inserted before
    /// board_round, and stackchip follows at the end. Used for the Sian slot lists, which carry
    /// these extra chip fields.
    /// </summary>
    private ZENMEZORoom.RoomData_ ReadDataSianRoomSlot(PacketReader pr)
    {
        ZENMEZORoom.RoomData_ data = new ZENMEZORoom.RoomData_();
        data.room_id            = pr.ReadUInt32();
        data.type               = pr.ReadUInt8();
        data.round              = pr.ReadUInt8();
        data.time               = pr.ReadUInt32();
        data.owner_login_type   = pr.ReadString();
        data.owner_username     = pr.ReadString();
        data.owner_name         = pr.ReadString();
        data.owner_rank         = pr.ReadString();
        data.status             = pr.ReadUInt8() - 1;
        data.password           = pr.ReadUInt8() == 1;
        data.spect              = pr.ReadUInt8();
        data.owner_line_url     = pr.ReadString();
        data.chip_use           = pr.ReadUInt32();
        data.board_round        = pr.ReadUInt8();
        data.stackchip        = pr.ReadUInt32();
        return data;
    }

    /// <summary>
    /// Reads a slot table: a 16-bit slot count, then one existence byte per slot, followed by a
    /// room only when that byte is 1. Empty slots stay null so the array index equals the slot
    /// number; flags 1, 0, 1 give [room, null, room]. Any byte other than 1 counts as empty and
    /// reads no room.
    /// </summary>
    private ZENMEZORoom.RoomData_[] ReadDataRooms(PacketReader pr)
    {
        int count = pr.ReadUInt16();
        ZENMEZORoom.RoomData_[] data = new ZENMEZORoom.RoomData_[count];
        for (int i = 0; i < count; i++)
        {
            int exist = pr.ReadUInt8();
            ZENMEZORoom.RoomData_ data_i = null;
            if (exist == 1)
            {
                data_i = ReadDataRoom(pr);
            }
            data[i] = data_i;
        }
        return data;
    }

    /// <summary>
    /// Same slot table as ReadDataRooms, but each present slot is read with the Sian layout that
    /// includes the chip fields.
    /// </summary>
    private ZENMEZORoom.RoomData_[] ReadDataSianRoomsSlot(PacketReader pr)
    {
        int count = pr.ReadUInt16();
        ZENMEZORoom.RoomData_[] data = new ZENMEZORoom.RoomData_[count];
        for (int i = 0; i < count; i++)
        {
            int exist = pr.ReadUInt8();
            ZENMEZORoom.RoomData_ data_i = null;
            if (exist == 1)
            {
                data_i = ReadDataSianRoomSlot(pr);
            }
            data[i] = data_i;
        }
        return data;
    }

    /// <summary>
    /// Reads exactly two reward records with no count prefix. Each record has four UInt32 values in
    /// ladder, energy, chip, gold order. RecvGameEndMatch reads its three trailing values right
    /// after these 32 bytes.
    /// </summary>
    private ZENMEZOSceneGame.RewardData[] ReadDataReward(PacketReader pr)
    {
        ZENMEZOSceneGame.RewardData[] data = new ZENMEZOSceneGame.RewardData[2];
        for (int i = 0; i < 2; i++)
        {
            ZENMEZOSceneGame.RewardData data_i = new ZENMEZOSceneGame.RewardData();
            data_i.ladder = pr.ReadUInt32();
            data_i.energy = pr.ReadUInt32();
            data_i.chip = pr.ReadUInt32();
            data_i.gold = pr.ReadUInt32();
            data[i] = data_i;
        }
        return data;
    }

    /// <summary>
    /// Typical handler shape: read the payload, call VerifyReadEnd, then forward to _Remote.
    /// Because VerifyReadEnd comes before the _Remote call, the payload check happens before
    /// anything reacts to the message.
    /// </summary>
    private void RecvDialog(int packet_id, PacketReader pr)
    {
        string text1 = pr.ReadString();
        pr.VerifyReadEnd();

        _Remote.DoDialog(text1);
    }

    private void RecvDialogError(int packet_id, PacketReader pr)
    {
        string text1 = pr.ReadString();
        pr.VerifyReadEnd();

        _Remote.DoDialogError(text1);
    }

    /// <summary>
    /// Two strings are read in order and forwarded without being interpreted here.
    /// </summary>
    private void RecvForceUpdate(int packet_id, PacketReader pr)
    {
        string text1 = pr.ReadString();
        string text2 = pr.ReadString();
        pr.VerifyReadEnd();
        _Remote.DoDialogForceUpdate(text1, text2);
    }

    /// <summary>
    /// Code variants carry a single unshifted byte instead of text.
    /// </summary>
    private void RecvDialogCode(int packet_id, PacketReader pr)
    {
        int code1 = pr.ReadUInt8();
        pr.VerifyReadEnd();

        _Remote.DoDialogCode(code1);
    }

    private void RecvError(int packet_id, PacketReader pr)
    {
        string text1 = pr.ReadString();
        pr.VerifyReadEnd();

        _Remote.DoError(text1);
    }

    private void RecvErrorCode(int packet_id, PacketReader pr)
    {
        int code1 = pr.ReadUInt8();
        pr.VerifyReadEnd();

        _Remote.DoErrorCode(code1);
    }
    
    /// <summary>
    /// The type byte after the text is optional. If reading it throws, the exception message is
    /// logged with MonoBehaviour.print and announcetype stays 0, so a text-only announcement still
    /// reaches DoAnnounce. VerifyReadEnd runs afterwards in both cases.
    /// </summary>
    private void RecvAnnounce(int packet_id, PacketReader pr)
    {
        string text1 = pr.ReadString();
        int announcetype = 0;
        try {
           announcetype = pr.ReadUInt8();
        }catch(Exception e) {
            MonoBehaviour.print("RecvAnnounce: " + e.Message);
        }
        
        pr.VerifyReadEnd();

        _Remote.DoAnnounce(text1, announcetype);
    }

    private void RecvLUAResult(int packet_id, PacketReader pr)
    {
        string texts1 = pr.ReadString();
        pr.VerifyReadEnd();

        _Remote.DoLUAResult(texts1);
    }

    private void RecvLUAError(int packet_id, PacketReader pr)
    {
        string texts1 = pr.ReadString();
        pr.VerifyReadEnd();

        _Remote.DoLUAError(texts1);
    }

    /// <summary>
    /// All three values are 16 bits wide, in this order: interval and count_online are read
    /// unsigned, count_wait signed.
    /// </summary>
    private void RecvPingConfig(int packet_id, PacketReader pr)
    {
        // config
        int interval     = pr.ReadUInt16();
        int count_online = pr.ReadUInt16();
        int count_wait   = pr.ReadInt16();
        pr.VerifyReadEnd();

        _Remote.DoPingConfig(interval, count_online, count_wait);
    }

    private void RecvPingTime(int packet_id, PacketReader pr)
    {
        // An empty body: only the end check runs before the ping is reported to Remote.
        pr.VerifyReadEnd();

        _Remote.DoPingTime();
    }

    /// <summary>
    /// Three flag bytes, each true only when it is exactly 1.
    /// </summary>
    private void RecvAutoShareConfig(int packet_id, PacketReader pr)
    {
        bool get_token = pr.ReadUInt8() == 1;
        bool share_time = pr.ReadUInt8() == 1;
        bool festival = pr.ReadUInt8() == 1;
        pr.VerifyReadEnd();

        _Remote.DoAutoShareConfig(get_token, share_time, festival);
    }

    private void RecvFreeChip(int packet_id, PacketReader pr)
    {
        pr.VerifyReadEnd();

        _Remote.DoFreechip();
    }

    /// <summary>
    /// A byte count followed by that many strings, so at most 255 permissions fit. A count of 0
    /// forwards an empty list.
    /// </summary>
    private void RecvPermission(int packet_id, PacketReader pr){
        int len = pr.ReadUInt8();
        List<string> perms = new List<string>();

        for(int i = 0; i < len; i++)
        {
            perms.Add(pr.ReadString());
        }
        pr.VerifyReadEnd();

        _Remote.DoPermission(perms);
    }

    /// <summary>
    /// A single version string is forwarded as read.
    /// </summary>
    private void RecvNewVersion(int packet_id, PacketReader pr){
        string new_version = pr.ReadString();
        pr.VerifyReadEnd();

        _Remote.DoNewVersion(new_version);
    }

    /// <summary>
    /// Reads the full profile of the local user, and the order matters at every step. The ladder
    /// point is read into a local between Energy and LadderName, is not stored on the entry, and
    /// goes to LeaderLadderPoint only after VerifyReadEnd. Inventory, equipment (two items) and
    /// quests are nested blocks read by the helpers, with LineUrl between equipment and quests.
    /// ReadDataQuests may set a PlayerPrefs flag while reading.
    /// </summary>
    private void RecvUserData(int packet_id, PacketReader pr)
    {
        ZENMEZOUser.UserEntry user = new ZENMEZOUser.UserEntry();
        user.LoginType          = pr.ReadString();
        user.UserID             = pr.ReadUInt32();
        user.UserName           = pr.ReadString();
        user.DisplayName        = pr.ReadString();
        user.FirstName          = pr.ReadString();
        user.MiddleName         = pr.ReadString();
        user.LastName           = pr.ReadString();
        user.Chip               = pr.ReadUInt32();
        user.Gold               = pr.ReadUInt32();
        user.Level              = pr.ReadUInt8();
        user.EXP                = pr.ReadUInt32();
        user.EXPMax             = pr.ReadUInt32();
        user.GameWin            = pr.ReadUInt32();
        user.GameDraw           = pr.ReadUInt32();
        user.GameLose           = pr.ReadUInt32();
        user.GameLeave          = pr.ReadUInt32();
        user.MonthlyLadderName  = pr.ReadString();
        user.ChangeNameCount    = pr.ReadUInt8();
        // A 0 byte here means no starter answer yet and becomes -1, the reverse of the +1 shift in
        // SendUserStarterAnswer.
        user.StarterAnswer      = pr.ReadUInt8() - 1;
        user.StarterQuest       = pr.ReadUInt8() == 1;
        user.Energy             = pr.ReadUInt16();
        int LadderPoint         = pr.ReadUInt16();
        user.LadderName         = pr.ReadString();
        user.Inv                = ReadDataInventory(pr);
        user.Equ                = ReadDataEquip(pr);
        user.LineUrl            = pr.ReadString();
        user.Quest              = ReadDataQuests(pr);
        // The last byte is written straight into the ZENMEZOStorage singleton as the spectator
        // setting, not onto the entry, and this happens before VerifyReadEnd runs.
        ZENMEZOStorage.GetInstance().Spectator = pr.ReadUInt8() == 1;
        pr.VerifyReadEnd();

        LeaderLadderPoint(LadderPoint);

        _Remote.DoUserData(user);
    }

    /// <summary>
    /// Reads a byte-counted list of (room cost, player count) pairs, then two totals. The totals
    /// are stored directly on the ZENMEZOGame singleton before VerifyReadEnd; only the per-cost
    /// list reaches DoUserEnterLobby.
    /// </summary>
    private void RecvUserEnterLobby(int packet_id, PacketReader pr)
    {
        List<ZENMEZORoom.PlayerCountData> PlayerCountDataList = new List<ZENMEZORoom.PlayerCountData>();
        int count = pr.ReadUInt8();
        for(int i = 0; i < count; i++){
            ZENMEZORoom.PlayerCountData playerCount = new ZENMEZORoom.PlayerCountData();
            playerCount.RoomCost = (int)pr.ReadUInt32();
            playerCount.PlayerCount = pr.ReadInt32();
            PlayerCountDataList.Add(playerCount);
        }

        ZENMEZOGame.GetInstance().CCU = pr.ReadInt32();
        ZENMEZOGame.GetInstance().SianCount = pr.ReadInt32();

        pr.VerifyReadEnd();
        _Remote.DoUserEnterLobby(PlayerCountDataList);
    }

    /// <summary>
    /// Reads the room the user just entered. The count is a signed byte, so zero or a negative
    /// count leaves the dictionary empty. The spectator-room flag comes after all players.
    /// </summary>
    private void RecvUserEnterRoom(int packet_id, PacketReader pr)
    {
        int slot = (int)pr.ReadUInt8();
        int key  = (int)pr.ReadUInt32();
        int mode = (int)pr.ReadUInt8();
        bool host = pr.ReadUInt8() == 1;
        int player_count = pr.ReadInt8();
        Dictionary<int, ZENMEZOGamePlayer.GamePlayerData> player_dic = new Dictionary<int, ZENMEZOGamePlayer.GamePlayerData>();
        for (int i = 0; i < player_count; i++)
        {
            // Players are keyed by color sent shifted by one, so color byte 1 is key 0. Two
            // players with the same color would make Dictionary.Add throw before VerifyReadEnd,
            // and DoTableData would not run.
            int color = pr.ReadUInt8() - 1;
            ZENMEZOGamePlayer.GamePlayerData player = ReadDataPlayer(pr);
            player_dic.Add(color, player);
        }
		bool spect_room = pr.ReadUInt8() == 1;
        pr.VerifyReadEnd();

        _Remote.DoTableData(slot, key, mode, host, player_dic, spect_room);
    }

    private void RecvUserFirstLogin(int packet_id, PacketReader pr)
    {
        pr.VerifyReadEnd();

        _Remote.DoUserFirstLogin();
    }

    /// <summary>
    /// Uses the shared ReadHistoryInfo layout, the same block that RecvPlayerInfo reads in the
    /// middle of its payload.
    /// </summary>
    private void RecvUserHistoryInfo(int packet_id, PacketReader pr)
    {     
        List<ZENMEZOUser.UserHistoryInfo> history_list = ReadHistoryInfo(pr);
        pr.VerifyReadEnd();
        _Remote.DoUserHistoryInfo(history_list);
    }

    /// <summary>
    /// Two unsigned 16-bit values in this order: remaining, then clearday.
    /// </summary>
    private void RecvUserFreeEnergyTime(int packet_id, PacketReader pr)
    {
        int remaining = pr.ReadUInt16();
        int clearday = pr.ReadUInt16();
        pr.VerifyReadEnd();
        _Remote.DoUserFreeEnergyTime(remaining, clearday);
    }

    /// <summary>
    /// Both spectator messages carry no data and only trigger a Remote call.
    /// </summary>
    private void RecvUserSpectatorAllow(int packet_id, PacketReader pr){
        pr.VerifyReadEnd();
        _Remote.DoUserSpectatorAllow();
    }

    private void RecvUserSpectatorAsk(int packet_id, PacketReader pr){
        pr.VerifyReadEnd();
        _Remote.DoUserSpectatorDialog();
    }

    private void RecvUserUpdateChip(int packet_id, PacketReader pr)
    {
        int chip = (int)pr.ReadUInt32();
        pr.VerifyReadEnd();

        _Remote.DoUserUpdateChip(chip);
    }

    private void RecvUserUpdateGold(int packet_id, PacketReader pr)
    {
        int gold = (int)pr.ReadUInt32();
        pr.VerifyReadEnd();

        _Remote.DoUserUpdateGold(gold);
    }

    /// <summary>
    /// Only the four result counters are filled. Every other field of the new UserEntry keeps its
    /// default, so DoUserUpdateInfo can rely only on these four.
    /// </summary>
    private void RecvUserUpdateInfo(int packet_id, PacketReader pr)
    {
        ZENMEZOUser.UserEntry user = new ZENMEZOUser.UserEntry();
        user.GameWin = pr.ReadUInt32();
        user.GameDraw = pr.ReadUInt32();
        user.GameLose = pr.ReadUInt32();
        user.GameLeave = pr.ReadUInt32();
        pr.VerifyReadEnd();

        _Remote.DoUserUpdateInfo(user);
    }

    /// <summary>
    /// The level is an unsigned byte; vip_remain is read signed, so it can carry a negative value.
    /// </summary>
    private void RecvUserUpdateVIP(int packet_id, PacketReader pr)
    {
        int level = pr.ReadUInt8();
        int vip_remain = pr.ReadInt32();
        pr.VerifyReadEnd();

        _Remote.DoUserUpdateVIP(level, vip_remain);
    }

    /// <summary>
    /// Mixed widths and signedness, in this order: energy is unsigned 16 bits, max is a signed
    /// byte, time is signed 16 bits, and bot index is a signed byte.
    /// </summary>
    private void RecvUserUpdateEnergy(int packet_id, PacketReader pr)
    {
        int Energy = pr.ReadUInt16();
        int EnergyMax = pr.ReadInt8();
        int EnergyTime = pr.ReadInt16();
        int BotIdx = pr.ReadInt8();
        pr.VerifyReadEnd();

        _Remote.DoUserUpdateEnergy(Energy, EnergyMax, EnergyTime, BotIdx);
    }

    /// <summary>
    /// exp is a UInt32 and percent a single unshifted byte.
    /// </summary>
    private void RecvUserUpdateExp(int packet_id, PacketReader pr)
    {
        int exp = (int)pr.ReadUInt32();
        int percent = pr.ReadUInt8();
        pr.VerifyReadEnd();

        _Remote.DoUserUpdateExp(exp, percent);
    }

    private void RecvUserUpdateExpMax(int packet_id, PacketReader pr)
    {
        int expMax = (int)pr.ReadUInt32();
        pr.VerifyReadEnd();

        _Remote.DoUserUpdateExpMax(expMax);
    }

    private void RecvUserUpdateLevel(int packet_id, PacketReader pr)
    {
        int level = (int)pr.ReadUInt8();
        pr.VerifyReadEnd();

        _Remote.DoUserUpdateLevel(level);
    }

    private void RecvUserUpdateDisplayName(int packet_id, PacketReader pr)
    {
        string DisplayName = pr.ReadString();
        pr.VerifyReadEnd();

        _Remote.DoUserUpdateDisplayName(DisplayName);
    }

    /// <summary>
    /// The user name and the monthly ladder name go to Remote. The ladder point between them goes
    /// only to the leaderboard through LeaderLadderPoint, after the payload is verified.
    /// </summary>
    private void RecvUserUpdateLadderPoint(int packet_id, PacketReader pr)
    {
        string userName = pr.ReadString();
        int LadderPoint = pr.ReadUInt16();
        string monthlyLadderName = pr.ReadString();
        pr.VerifyReadEnd();

        LeaderLadderPoint(LadderPoint);

        _Remote.DoUserUpdateLadderName(userName, monthlyLadderName);
    }

    /// <summary>
    /// Same split as RecvUserUpdateLadderPoint: the bot name goes to Remote and the ladder point to
    /// LeaderLadderPoint.
    /// </summary>
    private void RecvUserUpdateStarterQuest(int packet_id, PacketReader pr)
    {
        string botName = pr.ReadString();
        int LadderPoint = pr.ReadUInt16();
        pr.VerifyReadEnd();

        LeaderLadderPoint(LadderPoint);
        
        _Remote.DoUserUpdateStarterQuest(botName);
    }

    /// <summary>
    /// The trailing 0 tells DoLobbyRoomList that this is the normal room table. The Sian handlers
    /// pass 1 to the same Remote methods.
    /// </summary>
    private void RecvLobbyRoomList(int packet_id, PacketReader pr)
    {
        ZENMEZORoom.RoomData_[] room_list = ReadDataRooms(pr);
        pr.VerifyReadEnd();

        _Remote.DoLobbyRoomList(room_list, 0);
    }

    /// <summary>
    /// Builds two indexes at once: dictionaries keyed by UserID and by room owner_id for lookup,
    /// and lists holding the same ids in arrival order. Users and rooms each have a 16-bit count. A
    /// duplicate id in either section makes Dictionary.Add throw before VerifyReadEnd, so Remote is
    /// not called.
    /// </summary>
    private void RecvEnterSianLobby(int packet_id, PacketReader pr)
    {
        Dictionary<int, ZENMEZOGame.ObjectData> user_dic = new Dictionary<int, ZENMEZOGame.ObjectData>();
        List<int> user_list = new List<int>();
        Dictionary<int, ZENMEZORoom.SianRoomData> room_dic = new Dictionary<int, ZENMEZORoom.SianRoomData>();
        List<int> room_list = new List<int>();

        int user_count = pr.ReadUInt16();

        for (int i = 0; i < user_count; i++)
        {
            ZENMEZOGame.ObjectData user_data = ReadDataObject(pr);
            user_dic.Add(user_data.UserID, user_data);

            user_list.Add(user_data.UserID);
        }
        int room_count = pr.ReadUInt16();
        for (int i = 0; i < room_count; i++)
        {
            ZENMEZORoom.SianRoomData room_data = ReadDataSianRoom(pr);
            room_dic.Add(room_data.owner_id, room_data);

            room_list.Add(room_data.owner_id);
        }
        pr.VerifyReadEnd();

        _Remote.DoLobbyEnterSianLobby(user_dic, user_list, room_dic, room_list);
    }

    private void RecvSianLobbyUserAdd(int packet_id, PacketReader pr)
    {
        ZENMEZOGame.ObjectData data = ReadDataObject(pr);
        pr.VerifyReadEnd();

        _Remote.DoSianLobbyUserAdd(data);
    }

    private void RecvSianLobbyUserRemove(int packet_id, PacketReader pr)
    {
        // Only the user id is sent; Remote finds the entry to drop by that id.
        int userId = (int)pr.ReadUInt32();
        pr.VerifyReadEnd();

        _Remote.DoSianLobbyUserRemove(userId);
    }

    /// <summary>
    /// The chip amount is present only when the state byte is not 1. When state is true, chipUse
    /// stays 0 and nothing more is read before VerifyReadEnd.
    /// </summary>
    private void RecvSianLobbyAskChallenge(int packet_id, PacketReader pr)
    {
        bool state = (int)pr.ReadUInt8() == 1;
        int userId = (int)pr.ReadUInt32();
        int chipUse = 0;
        if(!state){
            chipUse = (int)pr.ReadUInt32();
        }
        pr.VerifyReadEnd();

        _Remote.DoSianLobbyAskChallenge(state, userId, chipUse);
    }

    private void RecvSianLobbyRejectChallenge(int packet_id, PacketReader pr)
    {
        // The user id and a raw error byte, in that order.
        int userId = (int)pr.ReadUInt32();
        int error_code = (int)pr.ReadUInt8();
        pr.VerifyReadEnd();
        _Remote.DoSianLobbyRejectChallenge(userId, error_code);
    }

    private void RecvSianLobbyRoomAdd(int packet_id, PacketReader pr)
    {
        ZENMEZORoom.SianRoomData room_data = ReadDataSianRoom(pr);
        pr.VerifyReadEnd();

        _Remote.DoSianLobbyRoomAdd(room_data);
    }

    /// <summary>
    /// Sian rooms are removed by a user id, matching the owner_id key used in RecvEnterSianLobby.
    /// </summary>
    private void RecvSianLobbyRoomRemove(int packet_id, PacketReader pr)
    {
        int userId = (int)pr.ReadUInt32();
        pr.VerifyReadEnd();

        _Remote.DoSianLobbyRoomRemove(userId);
    }

    /// <summary>
    /// Reads ranking entries with the ReadDataObject2 layout, which includes the ladder point and
    /// online flag. A text and a 16-bit reward follow the entries.
    /// </summary>
    private void RecvLobbyRankingInfo(int packet_id, PacketReader pr)
    {
        List<ZENMEZOGame.ObjectData> list = new List<ZENMEZOGame.ObjectData>();
        int count = pr.ReadUInt16();
        for (int i = 0; i < count; i++)
        {
            ZENMEZOGame.ObjectData data = ReadDataObject2(pr);
            list.Add(data);
        }
        string text = pr.ReadString();
        int reward = pr.ReadUInt16();
        pr.VerifyReadEnd();
        _Remote.DoLobbyRankingInfo(list, text, reward);
    }

    /// <summary>
    /// Carries only online flags; the entries come from lists cached on ZENMEZOGame by an earlier
    /// request. RankingRequestType is checked first and wins over TopChipRequestType. For either
    /// one, 0 picks the monthly list and text and any other value picks the lifetime ones. Only the
    /// ranking branch fills reward, so top-chip results go out with reward 0. If both types are -1,
    /// the flags are read and dropped and an empty list is forwarded.
    /// </summary>
    private void RecvLobbyRankingStatus(int packet_id, PacketReader pr)
    {
        List<ZENMEZOGame.ObjectData> list = new List<ZENMEZOGame.ObjectData>();
        string text = string.Empty;
        int reward = 0;
        if(ZENMEZOGame.GetInstance().RankingRequestType != -1) {
            list = ZENMEZOGame.GetInstance().RankingRequestType == 0 ? ZENMEZOGame.GetInstance().MonthlyRankingList : ZENMEZOGame.GetInstance().LifeRankingList;
            text = ZENMEZOGame.GetInstance().RankingRequestType == 0 ? ZENMEZOGame.GetInstance().MonthlyRankingText : ZENMEZOGame.GetInstance().LifeRankingText;
            reward = ZENMEZOGame.GetInstance().RankingReward;
        }else if(ZENMEZOGame.GetInstance().TopChipRequestType != -1){
            list = ZENMEZOGame.GetInstance().TopChipRequestType == 0 ? ZENMEZOGame.GetInstance().MonthlyTopChipList : ZENMEZOGame.GetInstance().LifeTopChipList;
            text = ZENMEZOGame.GetInstance().TopChipRequestType == 0 ? ZENMEZOGame.GetInstance().MonthlyTopChipText : ZENMEZOGame.GetInstance().LifeTopChipText;
        }
        
        // Flags apply by position to the cached entries themselves, so entry i gets flag i. With 3
        // cached entries and 5 flags, flags 3 and 4 are read and ignored. With 5 entries and 3
        // flags, entries 3 and 4 keep their old Online value.
        int count = pr.ReadUInt8();
        for (int i = 0; i < count; i++)
        {
            bool online = pr.ReadUInt8() == 1;
            if (i < list.Count) {
                list[i].Online = online;
            }
        }
        pr.VerifyReadEnd();
        // Both request types are reset after every status message, even when no list matched. The
        // next status message then starts from neither choice.
        ZENMEZOGame.GetInstance().RankingRequestType = -1;
        ZENMEZOGame.GetInstance().TopChipRequestType = -1;
        _Remote.DoLobbyRankingInfo(list, text, reward);
    }

    private void RecvLobbyRoomSianList(int packet_id, PacketReader pr)
    {
        ZENMEZORoom.RoomData_[] room_list = ReadDataSianRoomsSlot(pr);
        pr.VerifyReadEnd();

        _Remote.DoLobbyRoomList(room_list, 1);
    }

    /// <summary>
    /// Room keys arrive shifted by one and are made zero-based here, and the trailing 0 selects the
    /// normal room table. SendUserJoinRoom adds the 1 back.
    /// </summary>
    private void RecvLobbyRoomAdd(int packet_id, PacketReader pr)
    {
        int key = (int)pr.ReadUInt32() - 1;
        ZENMEZORoom.RoomData_ room = ReadDataRoom(pr);
        pr.VerifyReadEnd();

        _Remote.DoLobbyRoomAdd(key, room, 0);
    }

    private void RecvLobbyRoomRemove(int packet_id, PacketReader pr)
    {
        int key = (int)pr.ReadUInt32() - 1;
        pr.VerifyReadEnd();

        _Remote.DoLobbyRoomRemove(key, 0);
    }

    private void RecvLobbyRoomUpdate(int packet_id, PacketReader pr)
    {
        int key = (int)pr.ReadUInt32() - 1;
        // s is a status byte shifted by one and decoded like status in ReadDataRoom: 0 becomes -1.
        int s   = pr.ReadUInt8() - 1;
        pr.VerifyReadEnd();

        _Remote.DoLobbyRoomUpdate(key, s, 0);
    }

    /// <summary>
    /// The spectator count is 16 bits wide here, while RecvLobbyRoomUpdateBoardRound reads its
    /// spectator value as one byte.
    /// </summary>
    private void RecvLobbyRoomUpdateSpectator(int packet_id, PacketReader pr)
    {
        int key         = (int)pr.ReadUInt32() - 1;
        int spectator   = pr.ReadUInt16();
        pr.VerifyReadEnd();

        _Remote.DoLobbyRoomUpdateSpectator(key, spectator, 0);
    }

    /// <summary>
    /// Sian counterpart of RecvLobbyRoomAdd: same key shift, the room is read with the Sian slot
    /// layout, and 1 selects the Sian table.
    /// </summary>
    private void RecvLobbyRoomSianAdd(int packet_id, PacketReader pr)
    {
        int key = (int)pr.ReadUInt32() - 1;
        ZENMEZORoom.RoomData_ room = ReadDataSianRoomSlot(pr);
        pr.VerifyReadEnd();

        _Remote.DoLobbyRoomAdd(key, room, 1);
    }

    private void RecvLobbyRoomSianRemove(int packet_id, PacketReader pr)
    {
        int key = (int)pr.ReadUInt32() - 1;
        pr.VerifyReadEnd();

        _Remote.DoLobbyRoomRemove(key, 1);
    }

    /// <summary>
    /// Same key and status shifts as RecvLobbyRoomUpdate, with table flag 1.
    /// </summary>
    private void RecvLobbyRoomSianUpdate(int packet_id, PacketReader pr)
    {
        int key = (int)pr.ReadUInt32() - 1;
        int s   = pr.ReadUInt8() - 1;
        pr.VerifyReadEnd();

        _Remote.DoLobbyRoomUpdate(key, s, 1);
    }

    private void RecvLobbyRoomSianUpdateSpectator(int packet_id, PacketReader pr)
    {
        int key         = (int)pr.ReadUInt32() - 1;
        int spectator   = pr.ReadUInt16();
        pr.VerifyReadEnd();

        _Remote.DoLobbyRoomUpdateSpectator(key, spectator, 1);
    }

    /// <summary>
    /// No table flag is passed to Remote. Board round and spectator count are each one unshifted
    /// byte after the shifted key.
    /// </summary>
    private void RecvLobbyRoomUpdateBoardRound(int packet_id, PacketReader pr)
    {
        int key = (int)pr.ReadUInt32() - 1;
        int boardround   = pr.ReadUInt8();
        int spectator       = pr.ReadUInt8();
        pr.VerifyReadEnd();

        _Remote.DoLobbyRoomUpdateBoardRound(key, boardround, spectator);
    }

    /// <summary>
    /// The shifted key is followed by the chip stack as a UInt32 cast to int.
    /// </summary>
    private void RecvLobbyRoomUpdateChipStack(int packet_id, PacketReader pr)
    {
        int key = (int)pr.ReadUInt32() - 1;
        int chipStack   = (int)pr.ReadUInt32();
        pr.VerifyReadEnd();

        _Remote.DoLobbyRoomUpdateChipStack(key, chipStack);
    }

    /// <summary>
    /// Restores a game in progress. my_seat is shifted by one, so a 0 byte means -1, while the seat
    /// table bytes are kept raw. Turn, round and status are raw bytes. time_remain is passed
    /// without scaling, unlike the hundredths in RecvPlayerUpdateTime.
    /// </summary>
    private void RecvGameData(int packet_id, PacketReader pr)
    {
        int my_seat = pr.ReadUInt8() - 1;
        int size = pr.ReadUInt8();
        int[] seat = new int[size];
        for (int i = 0; i < size; i++)
        {
            seat[i] = pr.ReadUInt8();
        }
        int moves_size = pr.ReadUInt8();
        List<checker.ZENMEZOMove> moves = new List<checker.ZENMEZOMove>();
        for (int i = 0; i < moves_size; i++)
        {
            // Each move is a pair of shifted bytes, so bytes 1, 6 give a move from 0 to 5. C#
            // evaluates arguments left to right, so the first byte read is the first constructor
            // argument.
            moves.Add(new checker.ZENMEZOMove(pr.ReadUInt8() - 1, pr.ReadUInt8() - 1));
        }
        int turn_index  = (int)pr.ReadUInt8();
        int round       = (int)pr.ReadUInt8();
        int status      = (int)pr.ReadUInt8();
        int time_remain = (int)pr.ReadUInt32();
        pr.VerifyReadEnd();

        _Remote.DoGameData(seat, moves, turn_index, round, status, my_seat, time_remain);
    }

    private void RecvGameStart(int packet_id, PacketReader pr)
    {
        pr.VerifyReadEnd();

        _Remote.DoGameStart();
    }

    private void RecvGameTurn(int packet_id, PacketReader pr)
    {
        // The next seat is shifted by one: byte 1 means seat 0.
        int next_seat = pr.ReadUInt8() - 1;
        pr.VerifyReadEnd();

        _Remote.DoGameTurn(next_seat);
    }

    private void RecvGameEndRound(int packet_id, PacketReader pr)
    {
        // winner is a raw byte, not shifted like the seats in RecvGameTurn.
        int winner = pr.ReadUInt8();
        pr.VerifyReadEnd();

        _Remote.DoGameEndRound(winner);
    }

    /// <summary>
    /// Reads a byte-counted winner list, then exactly two reward records, then the user's ladder
    /// value, the expected points and the current points as three UInt32 values.
    /// </summary>
    private void RecvGameEndMatch(int packet_id, PacketReader pr)
    {
        int winners_size = pr.ReadUInt8();
        int[] winners = new int[winners_size];
        for (int i = 0; i < winners_size; i++)
        {
            winners[i] = pr.ReadUInt8();
        }
        ZENMEZOSceneGame.RewardData[] data = ReadDataReward(pr);
        int userLadder  = (int)pr.ReadUInt32();
        int expectPoint = (int)pr.ReadUInt32();
        int curPoint    = (int)pr.ReadUInt32();

        pr.VerifyReadEnd();

        _Remote.DoGameEndMatch(winners, data, userLadder, expectPoint, curPoint);
    }

    private void RecvGameMakMove(int packet_id, PacketReader pr)
    {
        // Both type and move index arrive shifted by one.
        int type    = pr.ReadUInt8() - 1;
        int moveind = pr.ReadUInt8() - 1;
        pr.VerifyReadEnd();

        _Remote.DoGameMakMove(type, moveind);
    }

    private void RecvGameAskDraw(int packet_id, PacketReader pr)
    {
        pr.VerifyReadEnd();

        _Remote.DoGameAskDraw();
    }

    private void RecvGameMakClick(int packet_id, PacketReader pr)
    {
        // Both bytes are kept raw, matching the unshifted values written by SendPlayerClick.
        int type = pr.ReadUInt8();
        int data = pr.ReadUInt8();
        pr.VerifyReadEnd();

        _Remote.DoGameMakClick(type, data);
    }

    private void RecvGameAskUndo(int packet_id, PacketReader pr)
    {
        pr.VerifyReadEnd();

        _Remote.DoGameAskUndo();
    }

    private void RecvGameUndo(int packet_id, PacketReader pr)
    {
        // The only payload is a 16-bit count that is handed to DoGameUndo.
        int resMoveCount = pr.ReadUInt16();
        pr.VerifyReadEnd();

        _Remote.DoGameUndo(resMoveCount);
    }

    private void RecvGameRejectDraw(int packet_id, PacketReader pr)
    {
        // The reject type is forwarded raw; the undo rejection below has the same shape.
        int reject_type = pr.ReadUInt8();
        pr.VerifyReadEnd();

        _Remote.DoGameRejectDraw(reject_type);
    }

    private void RecvGameRejectUndo(int packet_id, PacketReader pr)
    {
        int reject_type = pr.ReadUInt8();
        pr.VerifyReadEnd();

        _Remote.DoGameRejectUndo(reject_type);
    }

    private void RecvGameMakHistory(int packet_id, PacketReader pr)
    {
        pr.VerifyReadEnd();

        _Remote.DoGameOpenMakHistory();
    }

    private void RecvGameEatStep(int packet_id, PacketReader pr)
    {
        // Three values: eat step and list size as bytes, then the remaining turn time as a UInt32
        // without scaling.
        int eat_step = pr.ReadUInt8();
        int list_size = pr.ReadUInt8();
        int turn_remain = (int)pr.ReadUInt32();
        pr.VerifyReadEnd();

        _Remote.DoGameEatStep(eat_step, list_size, turn_remain);
    }

    private void RecvGameUpdateSpectators(int packet_id, PacketReader pr)
    {
        // The spectator count is 16 bits, the same width as in the lobby spectator updates.
        int spectator = pr.ReadUInt16();
        pr.VerifyReadEnd();

        _Remote.DoGameUpdateSpectators(spectator);
    }

    private void RecvPlayerSit(int packet_id, PacketReader pr)
    {
        // The slot is shifted by one. The player follows in the ReadDataPlayer layout, including
        // the optional bot fields.
        int slot = pr.ReadUInt8() - 1;
        ZENMEZOGamePlayer.GamePlayerData player = ReadDataPlayer(pr);
        pr.VerifyReadEnd();

        _Remote.DoPlayerSit(slot, player);
    }

    private void RecvPlayerStand(int packet_id, PacketReader pr)
    {
        int slot = pr.ReadUInt8() - 1;
        pr.VerifyReadEnd();

        _Remote.DoPlayerStand(slot);
    }

    /// <summary>
    /// Reads another player's profile with a layout that differs from RecvUserData. It has no
    /// change-name count or starter fields, but it does carry EnergyMax, EnergyTime and BotIdx, a
    /// history block in the middle, and opponent counters after it. The ladder point is kept out of
    /// the entry and sent to LeaderLadderPoint after VerifyReadEnd. The history list is passed to
    /// Remote separately.
    /// </summary>
    private void RecvPlayerInfo(int packet_id, PacketReader pr)
    {
        // user info
        ZENMEZOUser.UserEntry user = new ZENMEZOUser.UserEntry();
        user.LoginType          = pr.ReadString();
        user.UserID             = pr.ReadUInt32();
        user.UserName           = pr.ReadString();
        user.DisplayName        = pr.ReadString();
        user.FirstName          = pr.ReadString();
        user.MiddleName         = pr.ReadString();
        user.LastName           = pr.ReadString();
        user.Chip               = pr.ReadUInt32();
        user.Gold               = pr.ReadUInt32();
        user.Level              = pr.ReadUInt8();
        user.EXP                = pr.ReadUInt32();
        user.EXPMax             = pr.ReadUInt32();
        user.GameWin            = pr.ReadUInt32();
        user.GameDraw           = pr.ReadUInt32();
        user.GameLose           = pr.ReadUInt32();
        user.GameLeave          = pr.ReadUInt32();
        user.MonthlyLadderName  = pr.ReadString();
        user.Energy             = pr.ReadUInt16();
        user.EnergyMax          = (int)pr.ReadUInt8();
        user.EnergyTime         = pr.ReadUInt16();
        int LadderPoint         = pr.ReadUInt16();
        user.BotIdx             = pr.ReadUInt8();    

        // History sits between BotIdx and LadderName on the wire, so it must be read at exactly
        // this point for the fields after it to line up.
        List<ZENMEZOUser.UserHistoryInfo> history_list = ReadHistoryInfo(pr);
        // opponent info
        user.LadderName         = pr.ReadString();
        user.OppoWin            = pr.ReadUInt32();
        user.OppoDraw           = pr.ReadUInt32();
        user.OppoLose           = pr.ReadUInt32();
        user.OppoElo            = pr.ReadUInt32();
        user.OppoChip           = pr.ReadUInt32();
        user.LineUrl            = pr.ReadString();
        pr.VerifyReadEnd();

        LeaderLadderPoint(LadderPoint);

        _Remote.DoPlayerInfo(user, history_list);
    }

    private void RecvPlayerReady(int packet_id, PacketReader pr)
    {
        int slot = pr.ReadUInt8() - 1;
        pr.VerifyReadEnd();

        _Remote.DoPlayerReady(slot);
    }

    /// <summary>
    /// The wire order is elo, win, draw, lose, chip. DoOpponentStats takes win, draw and lose first
    /// and elo fourth, and the reorder happens in the call below.
    /// </summary>
    private void RecvOpponentStats(int packet_id, PacketReader pr){
        int elo = (int)pr.ReadUInt32();
        int win = (int)pr.ReadUInt32();
        int draw = (int)pr.ReadUInt32();
        int lose = (int)pr.ReadUInt32();
        int chip = (int)pr.ReadUInt32();
        _Remote.DoOpponentStats(win, draw, lose, elo, chip);
    }

    /// <summary>
    /// Both times arrive in hundredths, so time 6000 and time_add 500 become 60.0 and 5.0. time is
    /// 32 bits and time_add 16 bits.
    /// </summary>
    private void RecvPlayerUpdateTime(int packet_id, PacketReader pr)
    {
        int slot = pr.ReadUInt8() - 1;
        int time = pr.ReadUInt32();
        int time_add = pr.ReadUInt16();

        pr.VerifyReadEnd();
        _Remote.DoPlayerUpdateTime(slot, time / 100.0f, time_add / 100.0f);
    }

    private void RecvPlayerOnlineStatus(int packet_id, PacketReader pr)
    {
        // The slot is shifted by one, and online is true only for a byte of 1.
        int slot = pr.ReadUInt8() - 1;
        bool online = pr.ReadUInt8() == 1;
        pr.VerifyReadEnd();

        _Remote.DoPlayerOnlineStatus(slot, online);
    }

    private void RecvPlayerUpdateColor(int packet_id, PacketReader pr)
    {
        // The slot is shifted, but the color byte is kept raw here, unlike the shifted color keys
        // in RecvUserEnterRoom.
        int slot = pr.ReadUInt8() - 1;
        int color = pr.ReadUInt8();
        pr.VerifyReadEnd();

        _Remote.DoPlayerUpdateColor(slot, color);
    }

    /// <summary>
    /// Builds a jagged array. One byte gives the number of tabs, and each tab has its own byte
    /// count of entries, read by ReadDataShops. The shop description string follows all the tabs.
    /// </summary>
    private void RecvShopData(int packet_id, PacketReader pr){
        int tab_count = pr.ReadUInt8();
        ZENMEZOShop.ShopData[][] _data = new ZENMEZOShop.ShopData[tab_count][];
        for(var i=0; i < tab_count; ++i){
            _data[i] = ReadDataShops(pr);
        }
        string shopDesc = pr.ReadString();
        pr.VerifyReadEnd();

        _Remote.DoShopData(_data, shopDesc);
    }

    /// <summary>
    /// The message is accepted and checked for an empty body, but nothing is forwarded to Remote.
    /// </summary>
    private void RecvLoginBonusData(int packet_id, PacketReader pr){
        pr.VerifyReadEnd();
    }

    private void RecvLoginBonusRecieve(int packet_id, PacketReader pr){
        pr.VerifyReadEnd();

        _Remote.DoLoginBonusRecieve();
    }

    /// <summary>
    /// A byte count of bets, each bet a UInt32 cast to int.
    /// </summary>
    private void RecvSianBetData(int packet_id, PacketReader pr){
        int bet_count = pr.ReadUInt8();
        List<int> bets = new List<int>();
        for(var i=0; i < bet_count; ++i){
            bets.Add((int)pr.ReadUInt32());
        }
        pr.VerifyReadEnd();

        _Remote.DoSianBetData(bets);
    }

    /// <summary>
    /// Reads six byte-counted lists in fixed order: costs, times and time additions with one byte
    /// per element, rounds with 16 bits, points with 32 bits, and chip uses with 16 bits. The
    /// element width differs per list, so each loop must keep its own read call.
    /// </summary>
    private void RecvCreateRoomData(int packet_id, PacketReader pr){
        int cost_count = pr.ReadUInt8();
        List<int> costs = new List<int>();
        for(var i=0; i < cost_count; ++i){
            costs.Add((int)pr.ReadUInt8());
        }
        
        int time_count = pr.ReadUInt8();
        List<int> times = new List<int>();
        for(var i=0; i < time_count; ++i){
            times.Add((int)pr.ReadUInt8());
        }

		cost_count = pr.ReadUInt8();
        List<int> times_add = new List<int>();
        for(var i=0; i < cost_count; ++i){
            times_add.Add((int)pr.ReadUInt8());
        }

        int round_count = pr.ReadUInt8();
        List<int> rounds = new List<int>();
        for(var i=0; i < round_count; ++i){
            rounds.Add((int)pr.ReadUInt16());
        }

        int point_count = pr.ReadUInt8();
        List<int> points = new List<int>();
        for(var i=0; i < point_count; ++i){
            points.Add((int)pr.ReadUInt32());
        }

        int chipuse_count = pr.ReadUInt8();
        List<int> chipuses = new List<int>();
        for(var i=0; i < chipuse_count; ++i){
            chipuses.Add((int)pr.ReadUInt16());
        }
        pr.VerifyReadEnd();

        _Remote.DoCreateRoomData(costs, times, times_add, rounds, points, chipuses);
    }

    private void RecvInventoryUpdate(int packet_id, PacketReader pr)
    {
        // The slot is a shifted 16-bit value, matching slot+1 in SendItemUse. The item uses the
        // inventory slot layout, with the quantity after the item.
        int slot = (int)pr.ReadUInt16() - 1;
        ZENMEZOUser.InventoryData item = ReadDataInventorySlot(pr);
        pr.VerifyReadEnd();

        _Remote.DoInventoryUpdate(slot, item);
    }

    private void RecvEquipmentUpdate(int packet_id, PacketReader pr)
    {
        // The item id comes first as a UInt32, then a shifted slot byte, then the item in
        // ReadDataItem layout, which starts with an item id of its own.
        int item_id = (int)pr.ReadUInt32();
        int slot = (int)pr.ReadUInt8() - 1;
        ZENMEZOItemData data = ReadDataItem(pr);
        pr.VerifyReadEnd();

        _Remote.DoEquipmentUpdate(item_id, slot, data);
    }

    private void RecvQuestUpdate(int packet_id, PacketReader pr)
    {
        // Same three fields as a ReadDataQuest entry, but all three are always present: there is
        // no short form for quest id 0 here.
        int quest = (int)pr.ReadUInt16();
        int questState = (int)pr.ReadUInt16();
        bool questReward = (int)pr.ReadUInt8() == 1;
        pr.VerifyReadEnd();

        _Remote.DoQuestUpdate(quest, questState, questReward);
    }

    /// <summary>
    /// Both FB notify messages carry only a 16-bit count.
    /// </summary>
    private void RecvFBInviteNotity(int packet_id, PacketReader pr){
        int invitessize = pr.ReadUInt16();
        pr.VerifyReadEnd();

        _Remote.DoFBInviteNotify(invitessize);
    }

    private void RecvFBShareToken(int packet_id, PacketReader pr){
        // A token string is followed by a 16-bit reward.
        string token = pr.ReadString();
        int reward = pr.ReadUInt16();
        pr.VerifyReadEnd();

        _Remote.DoFBShareToken(token, reward);
    }

    private void RecvFBShareNotity(int packet_id, PacketReader pr){
        int sharessize = pr.ReadUInt16();
        pr.VerifyReadEnd();

        _Remote.DoFBShareNotify(sharessize);
    }

    private void RecvShowEmotion(int packet_id, PacketReader pr)
    {
        // The slot is shifted by one, and the emotion id is raw, as written by SendShowEmotion.
        int slot = pr.ReadUInt8() - 1;
        int emotion = pr.ReadUInt8();
        pr.VerifyReadEnd();

        _Remote.DoShowEmotion(slot, emotion);
    }

    private void RecvLadderStartMatching(int packet_id, PacketReader pr)
    {
        // tick arrives in hundredths, so 1500 becomes 15.0 before it reaches Remote.
        int tick = (int)pr.ReadUInt32();
        pr.VerifyReadEnd();

        _Remote.DoLadderStartMatching(tick / 100f);
    }

    private void RecvLadderStopMatching(int packet_id, PacketReader pr)
    {
        // The remaining ladder messages carry no data and only signal a state change to Remote.
        pr.VerifyReadEnd();

        _Remote.DoLadderStopMatching();
    }

    private void RecvLadderFoundMatching(int packet_id, PacketReader pr)
    {
        pr.VerifyReadEnd();

        _Remote.DoLadderFoundMatching();
    }

    private void RecvLadderAskForBot(int packet_id, PacketReader pr)
    {
        pr.VerifyReadEnd();

        _Remote.DoLadderAskForBot();
    }

    private void RecvLadderCantMatching(int packet_id, PacketReader pr)
    {
        pr.VerifyReadEnd();

        _Remote.DoLadderCantMatching();
    }

    /// <summary>
    /// Reads a match replay: match info, one round of moves, a byte-counted user list in
    /// ReadDataObject layout, and a final me_win byte.
    /// </summary>
    private void RecvMatchData(int packet_id, PacketReader pr)
    {
        ZENMEZOGame.MatchInfo matchinfo = ReadMatchInfo(pr);
        ZENMEZOGame.MatchData matchdata = ReadMatchData(pr);
        List<ZENMEZOGame.ObjectData> users = new List<ZENMEZOGame.ObjectData>();
        int user_count = pr.ReadUInt8();
        for(int i = 0; i < user_count; i++){
            users.Add(ReadDataObject(pr));
        }
        int me_win = pr.ReadUInt8();
        pr.VerifyReadEnd();
        
        _Remote.DoMatchData(matchinfo, matchdata, users, me_win);
    }

    /// <summary>
    /// Reads one shop entry: fixed fields first, then three optional parts, each behind its own
    /// flag byte. Only a flag of exactly 1 reads its part; otherwise nothing more is consumed and
    /// ItemEntry, LvReq or Rent keep their defaults. Lock, Recommend and New are true only for a
    /// byte of 1.
    /// </summary>
    private ZENMEZOShop.ShopData ReadDataShop(PacketReader pr){
        ZENMEZOShop.ShopData data = new ZENMEZOShop.ShopData();
        data.ItemID = (int)pr.ReadUInt16();
        data.Quantity = (int)pr.ReadUInt32();
        data.Gold = (int)pr.ReadUInt32();
        data.Chip = (int)pr.ReadUInt32();
        data.Fake = (int)pr.ReadUInt32();
        data.Lock = pr.ReadUInt8() == 1;
        data.Recommend = pr.ReadUInt8() == 1;
        data.New = pr.ReadUInt8() == 1;
        data.Limit = (int)pr.ReadUInt16();
        int itemEntry = pr.ReadUInt8();
        if(itemEntry == 1){
          data.ItemEntry = new ZENMEZOItemEntry();
          data.ItemEntry.Name = pr.ReadString();
          data.ItemEntry.Desc = pr.ReadString();
          data.ItemEntry.Icon = pr.ReadString();
        }

        int lvreq = pr.ReadUInt8();
        if(lvreq == 1){
          data.LvReq = (int)pr.ReadUInt8();
        }

        int rent = pr.ReadUInt8();
        if(rent == 1){
          data.Rent = (int)pr.ReadUInt8();
        }

        return data;
    }

    /// <summary>
    /// One byte count per tab, so a tab holds at most 255 entries; a count of 0 yields an empty
    /// array, not null.
    /// </summary>
    private ZENMEZOShop.ShopData[] ReadDataShops(PacketReader pr){
        int count = pr.ReadUInt8();
        ZENMEZOShop.ShopData[] data = new ZENMEZOShop.ShopData[count];
        for(var i=0; i < count; ++i){
            data[i] = ReadDataShop(pr);
        }
        
        return data;
    }

    /// <summary>
    /// Fixed layout shared by match data and by each history entry. start_t is read as a string,
    /// not a number.
    /// </summary>
    private ZENMEZOGame.MatchInfo ReadMatchInfo(PacketReader pr){
        ZENMEZOGame.MatchInfo data = new ZENMEZOGame.MatchInfo();
        data.game_id = pr.ReadUInt32();
        data.round = pr.ReadUInt8();
        data.time = pr.ReadUInt32();
        data.time_add = pr.ReadUInt32();
        data.user1 = pr.ReadUInt32();
        data.user2 = pr.ReadUInt32();
        data.name1 = pr.ReadString();
        data.name2 = pr.ReadString();
        data.start_t = pr.ReadString();

        return data;
    }
    
    /// <summary>
    /// Moves are shifted pairs, decoded exactly like the move list in RecvGameData. user_win
    /// follows the moves as a UInt32.
    /// </summary>
    private ZENMEZOGame.MatchData ReadMatchData(PacketReader pr){
        ZENMEZOGame.MatchData data = new ZENMEZOGame.MatchData();
        data.round = pr.ReadUInt8();
        int moves_size = pr.ReadUInt8();
        List<checker.ZENMEZOMove> moves = new List<checker.ZENMEZOMove>();
        for (int i = 0; i < moves_size; i++)
        {
            moves.Add(new checker.ZENMEZOMove(pr.ReadUInt8() - 1, pr.ReadUInt8() - 1));
        }
        data.play_data = moves;
        data.user_win = pr.ReadUInt32();

        return data;
    }

    /// <summary>
    /// History is a 16-bit count of entries. Each entry is a match info block followed by a
    /// byte-counted list of per-round (round, win flag) pairs. A count of 0 returns an empty list,
    /// not null.
    /// </summary>
    private List<ZENMEZOUser.UserHistoryInfo> ReadHistoryInfo(PacketReader pr){
        List<ZENMEZOUser.UserHistoryInfo> history_list = new List<ZENMEZOUser.UserHistoryInfo>();
        int history_size = pr.ReadUInt16();
        for (int i = 0; i < history_size; i++)
        {
            ZENMEZOUser.UserHistoryInfo history = new ZENMEZOUser.UserHistoryInfo();
            history.match_info = ReadMatchInfo(pr);

            int data_size = pr.ReadUInt8();
            history.data = new ZENMEZOUser.UserHistoryInfo.Data[data_size];
            for(int j = 0; j < data_size; j++) {
                ZENMEZOUser.UserHistoryInfo.Data data = new ZENMEZOUser.UserHistoryInfo.Data();
                data.round = pr.ReadUInt8();
                data.win_flag = pr.ReadUInt32();
                history.data[j] = data;
            }

            history_list.Add(history);
        }

        return history_list;
    }

    /// <summary>
    /// An item id of 0, or one that decodes as negative, marks an empty slot: no duration follows
    /// on the wire and a zeroed item is returned. Only a positive id is followed by a UInt32
    /// duration, so an item's size on the wire is 4 or 8 bytes.
    /// </summary>
    private ZENMEZOItemData ReadDataItem(PacketReader pr){
        int itemID = (int)pr.ReadUInt32();
        if(itemID <= 0) {
            return new ZENMEZOItemData{
                        ItemID = 0,
                        Duration = 0
            };
        }
        return new ZENMEZOItemData{
                    ItemID = itemID,
                    Duration = (int)pr.ReadUInt32()    
        };
    }

    /// <summary>
    /// Object initializers run in written order, so the item, including its optional duration, is
    /// read before the quantity. The quantity is read even when the item is empty.
    /// </summary>
    private ZENMEZOUser.InventoryData ReadDataInventorySlot(PacketReader pr){
        return new ZENMEZOUser.InventoryData{
            Item = ReadDataItem(pr),
            Quantity = (int)pr.ReadUInt32()    
        };
    }

    /// <summary>
    /// A quest id of 0 or below is the short form: nothing else is read and a zeroed entry is
    /// returned. Otherwise the 16-bit state and the reward flag follow, read in initializer order.
    /// </summary>
    private ZENMEZOQuestData ReadDataQuest(PacketReader pr){
        int quest = (int)pr.ReadUInt16();
        if(quest <= 0) {
            return new ZENMEZOQuestData{
                QuestID = 0,
                QuestState = 0,
                Reward = false
            };
        }
        return new ZENMEZOQuestData{
            QuestID = quest,
            QuestState = (int)pr.ReadUInt16(),
            Reward = pr.ReadUInt8() == 1
        };
    }

    /// <summary>
    /// A 16-bit slot count, then that many inventory slots, each of variable size.
    /// </summary>
    private List<ZENMEZOUser.InventoryData> ReadDataInventory(PacketReader pr)
    {
        List<ZENMEZOUser.InventoryData> data = new List<ZENMEZOUser.InventoryData>();
        int count = pr.ReadUInt16();
        for(int i = 0; i < count; ++i) {
            data.Add(ReadDataInventorySlot(pr));
        }
        return data;
    }

    /// <summary>
    /// Equipment is exactly two items with no count on the wire, each item in the variable-size
    /// ReadDataItem layout.
    /// </summary>
    private List<ZENMEZOItemData> ReadDataEquip(PacketReader pr)
    {
        List<ZENMEZOItemData> data = new List<ZENMEZOItemData>();
        for(int i = 0; i < 2; ++i) {
            data.Add(ReadDataItem(pr));
        }
        return data;
    }

    /// <summary>
    /// Quests are keyed by id with the indexer, so a repeated id replaces the earlier entry and all
    /// short-form entries collapse onto key 0. A quest whose state reaches the condition from
    /// ZENMEZOQuestsDB.GetCondition and whose reward byte is 1 sets PlayerPrefs new_quest to 1. The
    /// local flag stops this after the first such quest, and nothing here clears the preference.
    /// </summary>
    private Dictionary<int, ZENMEZOQuestData> ReadDataQuests(PacketReader pr){
        Dictionary<int, ZENMEZOQuestData> data = new Dictionary<int, ZENMEZOQuestData>();
        int count = pr.ReadUInt16();
        bool new_quest_completed = false;
        for(int i = 0; i < count; ++i) {
            ZENMEZOQuestData _data = ReadDataQuest(pr);
            data[_data.QuestID] = _data;
            if(_data.QuestState >= ZENMEZOQuestsDB.GetCondition(_data.QuestID) && _data.Reward && !new_quest_completed){
              new_quest_completed = true;
              PlayerPrefs.SetInt("new_quest", 1);   
            }
        }
        return data;
    }

    /// <summary>
    /// Pushes a ladder point to the social leaderboard only when the GameSocial session is
    /// authenticated and the point is positive; 0 is skipped. It is called from four Recv handlers,
    /// each time after the payload is verified.
    /// </summary>
    public void LeaderLadderPoint(int point)
    {
        if(Pritaza.GameSocial.IsAuthenticated() && point > 0 )
        {
            Pritaza.GameSocial.UpdateLeaderBoard("com.selderio.thaicheckers.highscore",point,LeaderLadderPointCallback);
        }
        
    }

    /// <summary>
    /// Reports the outcome through ZENMEZOHelper.BetaToast. Both branches show the same text with
    /// the bool appended.
    /// </summary>
    protected static void LeaderLadderPointCallback(bool success)
    {
        if (success){
            ZENMEZOHelper.BetaToast("leader ladder point : " +  success);
        }else {
            ZENMEZOHelper.BetaToast("leader ladder point : " +  success);
        }
    }

}
