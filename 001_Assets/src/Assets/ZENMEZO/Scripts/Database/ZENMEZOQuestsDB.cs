/*
 * Defines quests as a static table, plus a serializable per-player record of progress and claim
 * state, and answers lookups by quest ID. Some quests are linked into chains through NextQuest and
 * PreviousQuest, where 0 means no link, and the rest stand alone. At type initialization the list
 * is copied into a dictionary, and each getter reads it and returns a neutral value (null, an
 * empty string or 0) for an unknown ID. GetRewardIcon loads the reward sprite from Resources by
 * the entry's icon name each time it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ภารกิจของผู้เล่นเไ
/// </summary>
[Serializable]
public class ZENMEZOQuestEntry {
    /// <summary>
    /// Must be unique across _DB, because ToDictionary throws on a duplicate key. It is also the
    /// value that NextQuest and PreviousQuest point to.
    /// </summary>
    public int ID;
    public string Name;
    public string Desc;
    /// <summary>
    /// In the chains the target rises step by step. Quests 1 to 5 need 10, 100, 500, 1000 and 5000,
    /// matching the counts written in their Desc text.
    /// </summary>
    public int Cond; // เงื่อนไขความสำเร็จ
    /// <summary>
    /// The table uses only 1, 3 and 4. Quests 1 to 64 have 1, 201 to 207 have 3, and 301 to 306
    /// have 4. Nothing in this class reads the value.
    /// </summary>
    public int Type;
    /// <summary>
    /// A value of 0 ends a chain. GetNextQuest also returns 0 for an unknown ID, so the two cases
    /// look the same to a caller.
    /// </summary>
    public int NextQuest; // ภารกิจถัดไป
    /// <summary>
    /// A value of 0 marks the first quest of a chain or a quest that stands alone. Every other
    /// value equals the ID whose NextQuest points here.
    /// </summary>
    public int PreviousQuest; // ภารกิจก่อนหน้า
    /// <summary>
    /// This is a sprite name that GetRewardIcon appends to the ZENMEZO/UI/Quest/ folder path.
    /// </summary>
    public string RewardIcon; // ไอคอนรางวัล
    /// <summary>
    /// This is display text only, and nothing in this class grants the reward it names.
    /// </summary>
    public string RewardDesc; // รางวัลเมื่อเคลียร์ภารกิจ
}

/// <summary>
/// Nothing in this class creates, reads or updates these records. They only carry per-player state
/// beside the static quest table.
/// </summary>
[Serializable]
public class ZENMEZOQuestData {
    /// <summary>
    /// Only IDs present in _DB resolve through the getters below. Any other value gets the neutral
    /// defaults.
    /// </summary>
    public int QuestID; // รหัสภารกิจ
    /// <summary>
    /// Nothing in this class compares this value with Cond.
    /// </summary>
    public int QuestState; // ความคืบหน้าของภารกิจ
    public bool Reward; // รับรางวัลไปหรือยัง
}

public class ZENMEZOQuestsDB {
    
    /// <summary>
    /// There are five chains: 1–5, 11–15, 21–24, 31–34 and 41–44. IDs 51–64, 201–207 and 301–306
    /// have both links set to 0. The readonly modifier fixes only the list reference. If the list
    /// contents were changed later, the dictionary built from it once would not see the change.
    /// </summary>
    public static readonly List<ZENMEZOQuestEntry> _DB = new List<ZENMEZOQuestEntry>() {
        new ZENMEZOQuestEntry() {
            // Following the links from here gives 1 → 2 → 3 → 4 → 5. Quest 5 has NextQuest 0,
            // which ends the chain.
            ID = 1, Type = 1, PreviousQuest = 0, NextQuest = 2,
            Cond = 10, Name = "มือใหม่", Desc = "เล่นเกมครบ 10 เกม", RewardIcon = "icon_sticker_2",
            RewardDesc = "อีโมชั่นรุ่นน้อง (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 2, Type = 1, PreviousQuest = 1, NextQuest = 3,
            Cond = 100, Name = "ผู้ฝึกตน", Desc = "เล่นเกมครบ 100 เกม", RewardIcon = "icon_sticker_3",
            RewardDesc = "อีโมชั่นเมย์นี่ (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 3, Type = 1, PreviousQuest = 2, NextQuest = 4,
            Cond = 500, Name = "นักเดินทาง", Desc = "เล่นเกมครบ 500 เกม", RewardIcon = "icon_sticker_4",
            RewardDesc = "อีโมชั่นสุชาติ (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 4, Type = 1, PreviousQuest = 3, NextQuest = 5,
            Cond = 1000, Name = "นักผจญภัย", Desc = "เล่นเกมครบ 1,000 เกม", RewardIcon = "icon_sticker_5",
            RewardDesc = "อีโมชั่นอาจารย์ปู่ (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 5, Type = 1, PreviousQuest = 4, NextQuest = 0,
            Cond = 5000, Name = "จอมยุทธ", Desc = "เล่นเกมครบ 5,000 เกม", RewardIcon = "icon_stamp",
            RewardDesc = "แสตมป์ 1 ดวง",
        },
        
        new ZENMEZOQuestEntry() {
            ID = 11, Type = 1, PreviousQuest = 0, NextQuest = 12,
            Cond = 1, Name = "ผู้ชนะ", Desc = "ชนะเกมครั้งแรก", RewardIcon = "icon_mak_wood",
            RewardDesc = "หมากไม้สักทอง (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 12, Type = 1, PreviousQuest = 11, NextQuest = 13,
            Cond = 10, Name = "หัวใจนักสู้", Desc = "ชนะเกมครบ 10 ครั้ง", RewardIcon = "icon_mak_rock",
            RewardDesc = "หมากหินสลัก (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 13, Type = 1, PreviousQuest = 12, NextQuest = 14,
            Cond = 50, Name = "ยอดฝีมือ", Desc = "ชนะเกมครบ 50 ครั้ง", RewardIcon = "icon_mak_nuts",
            RewardDesc = "หมากน็อตดำ (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 14, Type = 1, PreviousQuest = 13, NextQuest = 15,
            Cond = 100, Name = "ปรมาจารย์", Desc = "ชนะเกมครบ 100 ครั้ง", RewardIcon = "icon_mak_luxury_leather",
            RewardDesc = "หมากหนังพรีเมี่ยม (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 15, Type = 1, PreviousQuest = 14, NextQuest = 0,
            Cond = 500, Name = "เซียน", Desc = "ชนะเกมครบ 500 ครั้ง", RewardIcon = "icon_stamp",
            RewardDesc = "แสตมป์ 1 ดวง",
        },
        new ZENMEZOQuestEntry() {
            ID = 21, Type = 1, PreviousQuest = 0, NextQuest = 22,
            Cond = 1, Name = "นักเรียน", Desc = "ชมการแข่งขันครั้งแรก", RewardIcon = "icon_board_blackwhite",
            RewardDesc = "กระดานลายขาวดำ (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 22, Type = 1, PreviousQuest = 21, NextQuest = 23,
            Cond = 10, Name = "นักปราชญ์", Desc = "ชมการแข่งขันครบ 10 ครั้ง", RewardIcon = "icon_board_glass",
            RewardDesc = "กระดานกระจกแก้ว (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 23, Type = 1, PreviousQuest = 22, NextQuest = 24,
            Cond = 50, Name = "ท่านอาจารย์", Desc = "ชมการแข่งขันครบ 50 ครั้ง", RewardIcon = "icon_board_metal",
            RewardDesc = "กระดานแผ่นเหล็ก (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 24, Type = 1, PreviousQuest = 23, NextQuest = 0,
            Cond = 100, Name = "กุนซือ", Desc = "ชมการแข่งขันครบ 100 ครั้ง", RewardIcon = "icon_stamp",
            RewardDesc = "แสตมป์ 1 ดวง",
        },
        
        new ZENMEZOQuestEntry() {
            ID = 31, Type = 1, PreviousQuest = 0, NextQuest = 32,
            Cond = 1, Name = "คนเสี่ยงโชค", Desc = "เล่นเดิมพันครั้งแรก", RewardIcon = "icon_mak_casino",
            RewardDesc = "หมากชิปคาสิโน (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 32, Type = 1, PreviousQuest = 31, NextQuest = 33,
            Cond = 10, Name = "ขาประจำ", Desc = "เล่นเดิมพันครบ 10 ครั้ง", RewardIcon = "icon_mak_yinyang",
            RewardDesc = "หมากหยินหยาง (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 33, Type = 1, PreviousQuest = 32, NextQuest = 34,
            Cond = 50, Name = "นักพนันอาชีพ", Desc = "เล่นเดิมพันครบ 50 ครั้ง", RewardIcon = "icon_mak_racing",
            RewardDesc = "หมากเรซซิ่ง (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 34, Type = 1, PreviousQuest = 33, NextQuest = 0,
            Cond = 100, Name = "เซียนพนัน", Desc = "เล่นเดิมพันครบ 100 ครั้ง", RewardIcon = "icon_stamp",
            RewardDesc = "แสตมป์ 1 ดวง",
        },
        
        new ZENMEZOQuestEntry() {
            ID = 41, Type = 1, PreviousQuest = 0, NextQuest = 42,
            Cond = 1, Name = "ตัวร้ายฝึกหัด", Desc = "ท้าดวลผู้เล่นอื่นครั้งแรก", RewardIcon = "icon_board_racing",
            RewardDesc = "กระดานเคฟล่า (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 42, Type = 1, PreviousQuest = 41, NextQuest = 43,
            Cond = 10, Name = "นักเลงหัวไม้", Desc = "ท้าดวลผู้เล่นอื่นครบ 10 ครั้ง", RewardIcon = "icon_board_jeans",
            RewardDesc = "กระดานผ้ายีนส์ (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 43, Type = 1, PreviousQuest = 42, NextQuest = 44,
            Cond = 25, Name = "หัวหน้าตัวโกง", Desc = "ท้าดวลผู้เล่นอื่นครบ 25 ครั้ง", RewardIcon = "icon_board_leather",
            RewardDesc = "กระดานหนังนูบัค (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 44, Type = 1, PreviousQuest = 43, NextQuest = 0,
            Cond = 50, Name = "จอมมาร", Desc = "ท้าดวลผู้เล่นอื่นครบ 50 ครั้ง", RewardIcon = "icon_stamp",
            RewardDesc = "แสตมป์ 1 ดวง",
        },
        
        new ZENMEZOQuestEntry() {
            ID = 51, Type = 1, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "กระจกเงา", Desc = "ดูโปรไฟล์และสถิติของตนเอง", RewardIcon = "icon_mak_wood",
            RewardDesc = "หมากไม้สักทอง (3 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 52, Type = 1, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "กล้องส่องทางไกล", Desc = "ดูโปรไฟล์และสถิติของผู้เล่นอื่น", RewardIcon = "icon_board_marble",
            RewardDesc = "กระดานม้าหินอ่อน (3 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 53, Type = 1, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "เซียนผู้ย้อนเวลา", Desc = "ชมบันทึกการเล่นย้อนหลัง", RewardIcon = "icon_sticker_6",
            RewardDesc = "อีโมชั่นเซียนเฒ่า (7 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 54, Type = 1, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "เฒ่าแก่น้อย", Desc = "ซื้อของจากร้านค้าด้วยเหรียญเงิน", RewardIcon = "icon_stamp",
            RewardDesc = "แสตมป์ 1 ดวง",
        },
        new ZENMEZOQuestEntry() {
            ID = 55, Type = 1, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "เจ้าสัวผู้มั่งคั่ง", Desc = "ซื้อของจากร้านค้าด้วยแสตมป์", RewardIcon = "icon_stamp",
            RewardDesc = "แสตมป์ 1 ดวง",
        },
        new ZENMEZOQuestEntry() {
            ID = 56, Type = 1, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "หมากลวงตา", Desc = "เปลี่ยนชุดหมากเป็นครั้งแรก", RewardIcon = "icon_board_blackwhite",
            RewardDesc = "กระดานลายขาวดำ (3 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 57, Type = 1, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "ขัดสีฉวีวรรณ", Desc = "เปลี่ยนกระดานเป็นครั้งแรก", RewardIcon = "icon_mak_rock",
            RewardDesc = "หมากหินสลัก (3 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 58, Type = 1, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "จอมยุทธมากฉายา", Desc = "เปลี่ยนชื่อผู้เล่นเป็นครั้งแรก", RewardIcon = "icon_sticker_2",
            RewardDesc = "อีโมชั่นรุ่นน้อง (3 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 59, Type = 1, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "ควบคุมอารมณ์", Desc = "ปลดล๊อกอีโมชั่นใหม่", RewardIcon = "icon_sticker_3",
            RewardDesc = "อีโมชั่นเมย์นี่ (3 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 60, Type = 1, PreviousQuest = 0, NextQuest = 0,
            Cond = 111, Name = "วิชาถอดร่าง", Desc = "เล่นเกมด้วยแพลตฟอร์มอื่น (ต้องการ 2 ใน 3 เพื่อสำเร็จภารกิจ) Android, iOS, Web",
            RewardIcon = "icon_sticker_4",
            RewardDesc = "อีโมชั่นสุชาติ (3 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 61, Type = 1, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "มองข้ามยุทธภพ", Desc = "ดูเกมอื่น ๆ ของเรา", RewardIcon = "icon_board_luxury_leather",
            RewardDesc = "กระดานหนังไฮโซ (3 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 62, Type = 1, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "ประกาศโองการ", Desc = "แชร์เกมให้ผู้เล่นอื่น ๆ ได้รับรู้", RewardIcon = "icon_mak_jade",
            RewardDesc = "หมากหยกหงส์ฟ้า (3 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 63, Type = 1, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "ตามหาสหายรัก", Desc = "ชวนเพื่อนมาเล่นหมากฮอส ขั้นเทพ", RewardIcon = "icon_mak_gold",
            RewardDesc = "หมากมังกรทอง (3 วัน)",
        },
        new ZENMEZOQuestEntry() {
            ID = 64, Type = 1, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "ญาณทิพย์", Desc = "ดูวิดีโอเพื่อรับลูกแก้วฟรี", RewardIcon = "icon_board_jade",
            RewardDesc = "กระดานหยกเขียว (3 วัน)",
        },
        
        new ZENMEZOQuestEntry() {
            ID = 201, Type = 3, PreviousQuest = 0, NextQuest = 0,
            Cond = 6, Name = "กิจวัตร", Desc = "เล่นจบ 6 เกม", RewardIcon = "icon_coin",
            RewardDesc = "500 เหรียญเงิน"
        },
        new ZENMEZOQuestEntry() {
            ID = 202, Type = 3, PreviousQuest = 0, NextQuest = 0,
            Cond = 3, Name = "ชัยชนะรายวัน", Desc = "ชนะเกมในห้อง 3 ครั้ง", RewardIcon = "icon_coin",
            RewardDesc = "500 เหรียญเงิน"
        },
        new ZENMEZOQuestEntry() {
            ID = 203, Type = 3, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "เปิดกระดาน", Desc = "สร้างห้องแข่งขันและเล่นจนจบ 1 ครั้ง", RewardIcon = "icon_coin",
            RewardDesc = "500 เหรียญเงิน"
        },
        new ZENMEZOQuestEntry() {
            ID = 204, Type = 3, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "สอดส่อง", Desc = "ชมการแข่งขันของผู้เล่นอื่น 1 ครั้ง", RewardIcon = "icon_coin",
            RewardDesc = "500 เหรียญเงิน"
        },
        new ZENMEZOQuestEntry() {
            ID = 205, Type = 3, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "เสี่ยงโชค", Desc = "เล่นเดิมพันจนจบ 1 ครั้ง", RewardIcon = "icon_coin",
            RewardDesc = "500 เหรียญเงิน"
        },
        new ZENMEZOQuestEntry() {
            ID = 206, Type = 3, PreviousQuest = 0, NextQuest = 0,
            Cond = 5, Name = "เจ้ากลยุทธ์", Desc = "กินต่อเนื่อง 5 ครั้ง", RewardIcon = "icon_coin",
            RewardDesc = "500 เหรียญเงิน"
        },
        new ZENMEZOQuestEntry() {
            ID = 207, Type = 3, PreviousQuest = 0, NextQuest = 0,
            Cond = 1, Name = "เจ้าสำราญ", Desc = "ส่งอีโมชั่นในการแข่งขัน 1 ครั้ง", RewardIcon = "icon_coin",
            RewardDesc = "500 เหรียญเงิน"
        },

        new ZENMEZOQuestEntry() {
            ID = 301, Type = 4, PreviousQuest = 0, NextQuest = 0,
            Cond = 50, Name = "การฝึกตน", Desc = "เล่นจบห้อง 50 เกม", RewardIcon = "icon_coin",
            RewardDesc = "5,000 เหรียญเงิน"
        },
        new ZENMEZOQuestEntry() {
            ID = 302, Type = 4, PreviousQuest = 0, NextQuest = 0,
            Cond = 25, Name = "ชนะอย่างต่อเนื่อง", Desc = "ชนะเกม 25 ครั้ง", RewardIcon = "icon_coin",
            RewardDesc = "5,000 เหรียญเงิน"
        },
        new ZENMEZOQuestEntry() {
            ID = 303, Type = 4, PreviousQuest = 0, NextQuest = 0,
            Cond = 10, Name = "เปิดโรงเตี๊ยม", Desc = "สร้างห้องแข่งขันและเล่นจนจบ 10 ครั้ง", RewardIcon = "icon_coin",
            RewardDesc = "5,000 เหรียญเงิน"
        },
        new ZENMEZOQuestEntry() {
            ID = 304, Type = 4, PreviousQuest = 0, NextQuest = 0,
            Cond = 10, Name = "ผู้เฝ้ามอง", Desc = "ชมการแข่งขันของผู้เล่นอื่น 10 ครั้ง", RewardIcon = "icon_coin",
            RewardDesc = "5,000 เหรียญเงิน"
        },
        new ZENMEZOQuestEntry() {
            ID = 305, Type = 4, PreviousQuest = 0, NextQuest = 0,
            Cond = 10, Name = "จอมเดิมพัน", Desc = "เล่นโหมดเดิมพัน 10 ครั้ง", RewardIcon = "icon_coin",
            RewardDesc = "5,000 เหรียญเงิน"
        },
        new ZENMEZOQuestEntry() {
            ID = 306, Type = 4, PreviousQuest = 0, NextQuest = 0,
            Cond = 40, Name = "จอมกลยุทธ์", Desc = "กินต่อเนื่อง 40 ครั้ง", RewardIcon = "icon_coin",
            RewardDesc = "5,000 เหรียญเงิน"
        },
    };

    /// <summary>
    /// Must be declared after _DB, because static field initializers run in textual order. A
    /// duplicate ID makes the type fail to initialize on first use.
    /// </summary>
    private static Dictionary<int, ZENMEZOQuestEntry> _DBQuest = _DB.ToDictionary(v => v.ID);
    
    /// <summary>
    /// Returns the live list itself in declaration order, not a copy.
    /// </summary>
    public static List<ZENMEZOQuestEntry> GetAllQuest() {
        return _DB;
    }
    
    /// <summary>
    /// Returns null for an unknown ID, so callers must check before reading fields.
    /// </summary>
    public static ZENMEZOQuestEntry GetQuest(int id) {
        ZENMEZOQuestEntry quest;
        if (_DBQuest.TryGetValue(id, out quest)) {
            return quest;
        }
        return null;
    }

    /// <summary>
    /// A miss gives string.Empty here, while the piece and board catalogues return null from their
    /// GetName.
    /// </summary>
    public static string GetName(int id) {
        ZENMEZOQuestEntry quest;
        if (_DBQuest.TryGetValue(id, out quest)) {
            return quest.Name;
        }
        return string.Empty;
    }
    
    public static string GetDesc(int id) {
        ZENMEZOQuestEntry quest;
        if (_DBQuest.TryGetValue(id, out quest)) {
            return quest.Desc;
        }
        return string.Empty;
    }
    
    /// <summary>
    /// A result of 0 means either the end of a chain or an unknown ID. For example, GetNextQuest(5)
    /// and GetNextQuest(999) both return 0.
    /// </summary>
    public static int GetNextQuest(int id) {
        ZENMEZOQuestEntry quest;
        if (_DBQuest.TryGetValue(id, out quest)) {
            return quest.NextQuest;
        }
        return 0;
    }

    /// <summary>
    /// This works the same way as GetNextQuest. A first-in-chain quest such as 11 and an unknown ID
    /// both give 0.
    /// </summary>
    public static int GetPreviousQuest(int id) {
        ZENMEZOQuestEntry quest;
        if (_DBQuest.TryGetValue(id, out quest)) {
            return quest.PreviousQuest;
        }
        return 0;
    }

    /// <summary>
    /// An unknown ID gives a target of 0, which a caller could read as a quest that needs no
    /// progress.
    /// </summary>
    public static int GetCondition(int id) {
        ZENMEZOQuestEntry quest;
        if (_DBQuest.TryGetValue(id, out quest)) {
            return quest.Cond;
        }
        return 0;
    }
    
    /// <summary>
    /// Loads the sprite again on each call, for example ZENMEZO/UI/Quest/icon_stamp for quest 5. It
    /// returns null for an unknown ID, and Resources.Load also gives null when no asset exists at
    /// that path.
    /// </summary>
    public static Sprite GetRewardIcon(int id) {
        ZENMEZOQuestEntry quest;
        if (_DBQuest.TryGetValue(id, out quest)) {
            return Resources.Load<Sprite>("ZENMEZO/UI/Quest/" + quest.RewardIcon);
        }
        return null;
    }
    
    /// <summary>
    /// Returns string.Empty for an unknown ID, so it can go straight into a UI text field.
    /// </summary>
    public static string GetRewardDesc(int id) {
        ZENMEZOQuestEntry quest;
        if (_DBQuest.TryGetValue(id, out quest)) {
            return quest.RewardDesc;
        }
        return string.Empty;
    }
    
}
