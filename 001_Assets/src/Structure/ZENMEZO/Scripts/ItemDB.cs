/*
 * Holds the fixed catalogue of items keyed by integer ID and resolves each ID to its entry, its
 * display name, a sprite or an emotion list. The static constructor indexes the list db into _Data
 * once, and every lookup method reads _Data. Each lookup has its own answer for a missing ID: the
 * ID 0 entry, a generated name, or null. Type and Slot drive sprite lookup: Type 2 entries pick a
 * resource folder by Slot, and every other type uses one shared folder. Type 4 entries carry lists
 * of emotion IDs that resolve through ZENMEZOEmotionsDB.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One catalogue entry. The lookups below read ID, Type, Slot, Name, Icon and Emotions; SubType is
/// only carried as data.
/// </summary>
public class ZENMEZOItemEntry {
	/// <summary>
	/// Key in _Data; it must be unique across db.
	/// </summary>
	public int					ID		= 0;
	/// <summary>
	/// Type 2 sends GetIcon to a folder chosen by Slot, and Type 4 is the only type GetEmotions
	/// answers for; the table also uses 0 and 1.
	/// </summary>
	public int					Type	= 0;
	/// <summary>
	/// Values 1, 2 and 3 appear among the Type 1 entries; nothing in this class branches on it.
	/// </summary>
	public int					SubType	= 0;
	/// <summary>
	/// Matters to GetIcon only when Type is 2: 1 selects the mak folder, 2 selects the table
	/// folder, and any other value yields no sprite.
	/// </summary>
	public int					Slot	= 0;
	/// <summary>
	/// Returned by GetName for known IDs. Unknown IDs never reach this field; they get a generated
	/// ITEM#id string instead.
	/// </summary>
	public string				Name	= null;
	public string				Desc	= null;
	/// <summary>
	/// Sprite name appended to the folder that GetIcon picks, so it may contain a subfolder of its
	/// own, as the emotion-pack entries do.
	/// </summary>
	public string				Icon	= null;
	/// <summary>
	/// Starts as an empty list for every entry. A collection initializer such as Emotions = { 1, 2
	/// } calls Add on this existing list rather than replacing it, so the initializers in db depend
	/// on this default being non-null.
	/// </summary>
	public List<int>			Emotions = new List<int>();
}

/// <summary>
/// Pairs an item ID with a Duration value; ZENMEZOItemsDB neither creates nor reads it.
/// </summary>
public class ZENMEZOItemData {
	public int					ItemID			= 0;
	public double				Duration		= 0.0;
}

public class ZENMEZOItemsDB {
    /// <summary>
    /// Index over db, filled by the static constructor; all four lookups go through it instead of
    /// scanning db.
    /// </summary>
    public static Dictionary<int, ZENMEZOItemEntry> _Data;

	/// <summary>
	/// IDs must be distinct: a repeat makes ToDictionary throw inside the static constructor, and
	/// the class then fails to initialise on first use. The first element must remain the ID 0
	/// entry, because GetItem returns db[0] for unknown IDs. IDs are grouped by range: 101 to 351
	/// and 2001 to 2007 are Type 1, 401 to 406 are Type 4 packs, 1001 to 1016 are Type 2 Slot 1,
	/// and 1101 to 1116 are Type 2 Slot 2. Pack 401 lists emotions 1 to 9, and each later pack
	/// lists the next group of nine, up to 51 to 59 for pack 406.
	/// </summary>
	public static readonly List<ZENMEZOItemEntry> db =
	    new List<ZENMEZOItemEntry>()
	    {
			new ZENMEZOItemEntry{
				// Fallback entry that GetItem returns for unknown IDs. It leaves SubType at 0 and
				// has Type 0, so GetIcon looks it up under the Other folder and GetEmotions
				// returns null for it.
				ID		= 0,
				Type	= 0,
				Slot	= 0,
				Name	= "-",
				Desc	= "-",
				Icon	= "-",
			},
			new ZENMEZOItemEntry{
				ID		= 101,
				Type	= 1,
				SubType = 1,
				Slot	= 0,
				Name	= "ไอเทมใช้กับตัวเอง",
				Desc	= "ทดสอบไอเทมใช้กับตัวเอง",
				Icon	= string.Empty,
			},
			new ZENMEZOItemEntry{
				ID		= 201,
				Type	= 1,
				SubType = 2,
				Slot	= 0,
				Name	= "ไอเทมใช้กับเป้าหมาย",
				Desc	= "ทดสอบไอเทมใช้กับเป้าหมาย",
				Icon	= string.Empty,
			},
            new ZENMEZOItemEntry{
                ID      = 301,
                Type    = 1,
				SubType = 3,
                Slot    = 0,
                Name    = "1,000 เหรียญเงิน",
                Desc    = "เพิ่ม 1,000 เหรียญเงิน",
				Icon	= "chip_1",
            },
            new ZENMEZOItemEntry{
                ID      = 302,
                Type    = 1,
				SubType = 3,
                Slot    = 0,
                Name    = "11,000 เหรียญเงิน",
                Desc    = "เพิ่ม 11,000 เหรียญเงิน",
				Icon	= "chip_2",
            },
            new ZENMEZOItemEntry{
                ID      = 351,
                Type    = 1,
				SubType = 3,
                Slot    = 0,
                Name    = "3,000 เหรียญเงิน",
                Desc    = "เพิ่ม 3,000 เหรียญเงิน",
				Icon	= "chip_1",
            },
            new ZENMEZOItemEntry{
                ID      = 401,
                Type    = 4,
				SubType = 0,
                Slot    = 0,
                Name    = "อีโมชั่นเด็กน้อย",
                Desc    = "อีโมชั่นเด็กน้อย",
				Icon	= "tic1_baby/2",
				Emotions= { 1, 2, 3, 4, 5, 6, 7, 8, 9 },
            },
            new ZENMEZOItemEntry{
                ID      = 402,
                Type    = 4,
				SubType = 0,
                Slot    = 0,
                Name    = "อีโมชั่นรุ่นน้อง",
                Desc    = "อีโมชั่นรุ่นน้อง",
				Icon	= "tic2_aromboy/9",
				Emotions= { 11, 12, 13, 14, 15, 16, 17, 18, 19 },
            },
            new ZENMEZOItemEntry{
                ID      = 403,
                Type    = 4,
				SubType = 0,
                Slot    = 0,
                Name    = "อีโมชั่นเมย์นี่",
                Desc    = "อีโมชั่นเมย์นี่",
				Icon	= "tic3_may/5",
				Emotions= { 21, 22, 23, 24, 25, 26, 27, 28, 29 },
            },
            new ZENMEZOItemEntry{
                ID      = 404,
                Type    = 4,
				SubType = 0,
                Slot    = 0,
                Name    = "อีโมชั่นสุชาติ",
                Desc    = "อีโมชั่นสุชาติ",
				Icon	= "tic4_suchart/8",
				Emotions= { 31, 32, 33, 34, 35, 36, 37, 38, 39 },
            },
            new ZENMEZOItemEntry{
                ID      = 405,
                Type    = 4,
				SubType = 0,
                Slot    = 0,
                Name    = "อีโมชั่นอาจารย์ปู่",
                Desc    = "อีโมชั่นอาจารย์ปู่",
				Icon	= "tic5_gumnun/8",
				Emotions= { 41, 42, 43, 44, 45, 46, 47, 48, 49 },
            },
            new ZENMEZOItemEntry{
                ID      = 406,
                Type    = 4,
				SubType = 0,
                Slot    = 0,
                Name    = "อีโมชั่นเซียนเฒ่า",
                Desc    = "อีโมชั่นเซียนเฒ่า",
				Icon	= "tic6_zeantao/2",
				Emotions= { 51, 52, 53, 54, 55, 56, 57, 58, 59 },
            },
            //--- mak
            new ZENMEZOItemEntry{
                ID      = 1001,
                Type    = 2,
				SubType = 0,
                Slot    = 1,
                Name    = "หมากฝาน้ำอัดลม",
                Desc    = "หมากฝาน้ำอัดลม",
				Icon	= "default",
            },
            new ZENMEZOItemEntry{
                ID      = 1002,
                Type    = 2,
				SubType = 0,
                Slot    = 1,
                Name    = "หมากไม้สักทอง",
                Desc    = "หมากไม้สักทอง",
				Icon	= "wood",
            },
            new ZENMEZOItemEntry{
                ID      = 1003,
                Type    = 2,
				SubType = 0,
                Slot    = 1,
                Name    = "หมากหินสลัก",
                Desc    = "หมากหินสลัก",
				Icon	= "rock",
            },
            new ZENMEZOItemEntry{
                ID      = 1004,
                Type    = 2,
				SubType = 0,
                Slot    = 1,
                Name    = "หมากเหล็กกล้า",
                Desc    = "หมากเหล็กกล้า",
				Icon	= "stainless",
            },
            new ZENMEZOItemEntry{
                ID      = 1005,
                Type    = 2,
				SubType = 0,
                Slot    = 1,
                Name    = "หมากหยินหยาง",
                Desc    = "หมากหยินหยาง",
				Icon	= "mak_yinyang",
            },
            new ZENMEZOItemEntry{
                ID      = 1006,
                Type    = 2,
				SubType = 0,
                Slot    = 1,
                Name    = "หมากเรซซิ่ง",
                Desc    = "หมากเรซซิ่ง",
				Icon	= "racing",
            },
            new ZENMEZOItemEntry{
                ID      = 1007,
                Type    = 2,
				SubType = 0,
                Slot    = 1,
                Name    = "หมากชิปคาสิโน",
                Desc    = "หมากชิปคาสิโน",
				Icon	= "casino",
            },
            new ZENMEZOItemEntry{
                ID      = 1008,
                Type    = 2,
				SubType = 0,
                Slot    = 1,
                Name    = "หมากหยกหงส์ฟ้า",
                Desc    = "หมากหยกหงส์ฟ้า",
				Icon	= "jade",
            },
            new ZENMEZOItemEntry{
                ID      = 1009,
                Type    = 2,
				SubType = 0,
                Slot    = 1,
                Name    = "หมากมังกรทอง",
                Desc    = "หมากมังกรทอง",
				Icon	= "gold",
            },
            new ZENMEZOItemEntry{
                ID      = 1010,
                Type    = 2,
				SubType = 0,
                Slot    = 1,
                Name    = "หมากน็อตดำ",
                Desc    = "หมากน็อตดำ",
				Icon	= "nuts",
            },
            new ZENMEZOItemEntry{
                ID      = 1011,
                Type    = 2,
				SubType = 0,
                Slot    = 1,
                Name    = "หมากหนังพรีเมี่ยม",
                Desc    = "หมากหนังพรีเมี่ยม",
				Icon	= "luxury_leather",
            },
            new ZENMEZOItemEntry{
                ID      = 1012,
                Type    = 2,
				SubType = 0,
                Slot    = 1,
                Name    = "หมากเพชร",
                Desc    = "หมากเพชร",
				Icon	= "diamond",
            },
            new ZENMEZOItemEntry{
                ID      = 1013,
                Type    = 2,
				SubType = 0,
                Slot    = 1,
                Name    = "หมากลูกอมมิ้นท์",
                Desc    = "หมากลูกอมมิ้นท์",
				Icon	= "candy_mint",
            },
            new ZENMEZOItemEntry{
                ID      = 1014,
                Type    = 2,
				SubType = 0,
                Slot    = 1,
                Name    = "หมากกล่องของขวัญ",
                Desc    = "หมากกล่องของขวัญ",
				Icon	= "giftbox",
            },
            new ZENMEZOItemEntry{
                ID      = 1015,
                Type    = 2,
				SubType = 0,
                Slot    = 1,
                Name    = "หมากขนมปังขิง",
                Desc    = "หมากขนมปังขิง",
				Icon	= "gingerbread",
            },
            new ZENMEZOItemEntry{
                ID      = 1016,
                Type    = 2,
				SubType = 0,
                Slot    = 1,
                Name    = "หมากคริสต์มาสสโนว์",
                Desc    = "หมากคริสต์มาสสโนว์",
				Icon	= "chrismas_snow",
            },
            //--- table
            new ZENMEZOItemEntry{
                ID      = 1101,
                Type    = 2,
				SubType = 0,
                Slot    = 2,
                Name    = "กระดานไม้สักทอง",
                Desc    = "กระดานไม้สักทอง",
				Icon	= "wood",
            },
            new ZENMEZOItemEntry{
                ID      = 1102,
                Type    = 2,
				SubType = 0,
                Slot    = 2,
                Name    = "กระดานม้าหินอ่อน",
                Desc    = "กระดานม้าหินอ่อน",
				Icon	= "marble",
            },
            new ZENMEZOItemEntry{
                ID      = 1103,
                Type    = 2,
				SubType = 0,
                Slot    = 2,
                Name    = "กระดานลายขาวดำ",
                Desc    = "กระดานลายขาวดำ",
				Icon	= "blackwhite",
            },
            new ZENMEZOItemEntry{
                ID      = 1104,
                Type    = 2,
				SubType = 0,
                Slot    = 2,
                Name    = "กระดานกระจกแก้ว",
                Desc    = "กระดานกระจกแก้ว",
				Icon	= "glass",
            },
            new ZENMEZOItemEntry{
                ID      = 1105,
                Type    = 2,
				SubType = 0,
                Slot    = 2,
                Name    = "กระดานแผ่นเหล็ก",
                Desc    = "กระดานแผ่นเหล็ก",
				Icon	= "metal",
            },
            new ZENMEZOItemEntry{
                ID      = 1106,
                Type    = 2,
				SubType = 0,
                Slot    = 2,
                Name    = "กระดานเคฟล่า",
                Desc    = "กระดานเคฟล่า",
				Icon	= "racing",
            },
            new ZENMEZOItemEntry{
                ID      = 1107,
                Type    = 2,
				SubType = 0,
                Slot    = 2,
                Name    = "กระดานผ้ายีนส์",
                Desc    = "กระดานผ้ายีนส์",
				Icon	= "jeans",
            },
            new ZENMEZOItemEntry{
                ID      = 1108,
                Type    = 2,
				SubType = 0,
                Slot    = 2,
                Name    = "กระดานหนังนูบัค",
                Desc    = "กระดานหนังนูบัค",
				Icon	= "leather",
            },
            new ZENMEZOItemEntry{
                ID      = 1109,
                Type    = 2,
				SubType = 0,
                Slot    = 2,
                Name    = "กระดานหนังไฮโซ",
                Desc    = "กระดานหนังไฮโซ",
				Icon	= "luxury_leather",
            },
            new ZENMEZOItemEntry{
                ID      = 1110,
                Type    = 2,
				SubType = 0,
                Slot    = 2,
                Name    = "กระดานหยกเขียว",
                Desc    = "กระดานหยกเขียว",
				Icon	= "jade",
            },
            new ZENMEZOItemEntry{
                ID      = 1111,
                Type    = 2,
				SubType = 0,
                Slot    = 2,
                Name    = "กระดานทองคำแท้",
                Desc    = "กระดานทองคำแท้",
				Icon	= "gold",
            },
            new ZENMEZOItemEntry{
                ID      = 1112,
                Type    = 2,
				SubType = 0,
                Slot    = 2,
                Name    = "กระดานคริสตัล",
                Desc    = "กระดานคริสตัล",
				Icon	= "diamond",
            },
            new ZENMEZOItemEntry{
                ID      = 1113,
                Type    = 2,
				SubType = 0,
                Slot    = 2,
                Name    = "กระดานกล่องกระดาษ",
                Desc    = "กระดานกล่องกระดาษ",
				Icon	= "candy_box",
            },
            new ZENMEZOItemEntry{
                ID      = 1114,
                Type    = 2,
				SubType = 0,
                Slot    = 2,
                Name    = "กระดานแกรนิตกากเพชร",
                Desc    = "กระดานแกรนิตกากเพชร",
				Icon	= "marble_gitter",
            },
            new ZENMEZOItemEntry{
                ID      = 1115,
                Type    = 2,
				SubType = 0,
                Slot    = 2,
                Name    = "กระดานขนมปังขิง",
                Desc    = "กระดานขนมปังขิง",
				Icon	= "gingerbread",
            },
            new ZENMEZOItemEntry{
                ID      = 1116,
                Type    = 2,
				SubType = 0,
                Slot    = 2,
                Name    = "กระดานคริสต์มาสสโนว์",
                Desc    = "กระดานคริสต์มาสสโนว์",
				Icon	= "christmas_snow",
            },
			new ZENMEZOItemEntry{
                ID      = 2001,
                Type    = 1,
				SubType = 3,
                Slot    = 0,
                Name    = "ลูกแก้วสายฟ้า 8 ลูก",
                Desc    = "ลูกแก้วสายฟ้า 8 ลูก",
				Icon	= "energy_ball_4",
            },
			new ZENMEZOItemEntry{
                ID      = 2002,
                Type    = 1,
				SubType = 3,
                Slot    = 0,
                Name    = "ลูกแก้วสายฟ้า 35 ลูก",
                Desc    = "ลูกแก้วสายฟ้า 35 ลูก",
				Icon	= "energy_ball_5",
            },
			new ZENMEZOItemEntry{
                ID      = 2003,
                Type    = 1,
				SubType = 3,
                Slot    = 0,
                Name    = "ลูกแก้วสายฟ้า 1 ลูก",
                Desc    = "ลูกแก้วสายฟ้า 1 ลูก",
				Icon	= "energy_ball_1",
            },
			new ZENMEZOItemEntry{
                ID      = 2004,
                Type    = 1,
				SubType = 3,
                Slot    = 0,
                Name    = "ลูกแก้วสายฟ้า 3 ลูก",
                Desc    = "ลูกแก้วสายฟ้า 3 ลูก",
				Icon	= "energy_ball_2",
            },
			new ZENMEZOItemEntry{
                ID      = 2005,
                Type    = 1,
				SubType = 3,
                Slot    = 0,
                Name    = "ลูกแก้วสายฟ้า 8 ลูก",
                Desc    = "ลูกแก้วสายฟ้า 8 ลูก",
				Icon	= "energy_ball_3",
            },
			new ZENMEZOItemEntry{
                ID      = 2006,
                Type    = 1,
				SubType = 3,
                Slot    = 0,
                Name    = "ลูกแก้วสายฟ้า 15 ลูก",
                Desc    = "ลูกแก้วสายฟ้า 15 ลูก",
				Icon	= "energy_ball_5",
            },
			new ZENMEZOItemEntry{
                ID      = 2007,
                Type    = 1,
				SubType = 3,
                Slot    = 0,
                Name    = "ลูกแก้วสายฟ้า 25 ลูก",
                Desc    = "ลูกแก้วสายฟ้า 25 ลูก",
				Icon	= "energy_ball_6",
            }
	    };


    static ZENMEZOItemsDB()
    {
        // Field initializers run before the static constructor, so db is complete when it is
        // indexed here. This runs once, before the first access to any static member.
        _Data = db.ToDictionary(v => v.ID);
    }

    /// <summary>
    /// Empty instance constructor; all state is static, so creating an instance changes nothing.
    /// </summary>
    public ZENMEZOItemsDB() {}

	public static ZENMEZOItemEntry GetItem(int id)
	{
		ZENMEZOItemEntry data;
		// The result is never null. A miss yields the shared ID 0 entry, so callers cannot tell an
		// unknown ID from item 0 by the result alone; for example GetItem(999) returns the entry
		// whose Name is "-".
		if (_Data.TryGetValue(id, out data))
			return data;
		else
		{
			return db[0];
		}
	}

	public static string GetName(int id)
	{
		ZENMEZOItemEntry data;

		// Gives the stored Name for a known ID, or ITEM# followed by the number, so 999 gives
		// ITEM#999. ID 0 is in the table, so it returns "-".
		if (_Data.TryGetValue(id, out data))
			return data.Name;
		else
			return string.Format("ITEM#{0}", id);
	}

	/// <summary>
	/// The path is a fixed prefix, then a folder, then Icon. Item 1002 (Type 2, Slot 1, Icon wood)
	/// loads ZENMEZO/UI/Item/mak/wood, while item 1101 (Type 2, Slot 2, Icon wood) loads
	/// ZENMEZO/UI/Item/table/wood, so one Icon string names different sprites in each slot.
	/// </summary>
	public static UnityEngine.Sprite GetIcon(int id)
	{
		ZENMEZOItemEntry data;

		if (_Data.TryGetValue(id, out data)) {
			// Type 2 entries resolve only through Slot. A Type 2 entry with any other Slot matches
			// neither branch and falls through to the final return null.
			if (data.Type == 2) {
				if (data.Slot == 1) {
				    return UnityEngine.Resources.Load<UnityEngine.Sprite>("ZENMEZO/UI/Item/mak/" + data.Icon);
				} else if (data.Slot == 2) {
				    return UnityEngine.Resources.Load<UnityEngine.Sprite>("ZENMEZO/UI/Item/table/" + data.Icon);
				}
			} else {
			    // Every entry that is not Type 2 shares this folder, including the ID 0 entry and
			    // the Type 4 packs. Pack 401 with Icon tic1_baby/2 loads
			    // ZENMEZO/UI/Item/Other/tic1_baby/2, not the Emotion folder that ZENMEZOEmotionsDB
			    // uses.
			    return UnityEngine.Resources.Load<UnityEngine.Sprite>("ZENMEZO/UI/Item/Other/" + data.Icon);
			}
		}
		// Reached for unknown IDs and for Type 2 entries whose Slot is neither 1 nor 2; there is
		// no fallback entry, unlike GetItem.
		return null;
	}

	public static List<int> GetEmotions(int id)
	{
		ZENMEZOItemEntry data;

		// Both conditions must hold, so a known non-pack ID returns null just as an unknown one
		// does, even though its Emotions is an empty list. The list returned is the entry's own
		// instance, so adding to it or removing from it changes the catalogue for every later
		// caller. The returned IDs, for example 11 to 19 for item 402, are keys into
		// ZENMEZOEmotionsDB.
		if (_Data.TryGetValue(id, out data) && data.Type == 4)
			return data.Emotions;
		else
			return null;
	}
}
