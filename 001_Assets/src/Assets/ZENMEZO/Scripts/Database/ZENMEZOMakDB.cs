/*
 * Catalogue of piece sets, each with a numeric ID, a display name and a theme folder key, plus
 * lookups by ID. The list is indexed into a dictionary when the class initializes, and every
 * getter reads from that dictionary. Unknown IDs resolve differently per getter: GetMak falls back
 * to the first list entry, while GetName and GetTheme return null. GetTheme turns the theme key
 * into Resources paths and loads eight sprites.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ZENMEZOMakDB {
	
	/// <summary>
	/// Order matters: index 0 (ID 1001) is the fallback that GetMak returns, so moving entries
	/// changes the default.
	/// </summary>
	public static readonly List<ZENMEZOMakEntry> _DB = new List<ZENMEZOMakEntry>() {
		new ZENMEZOMakEntry() { ID = 1001, Name = "ฝาน้ำอัดลม", Theme = "default"
		},
		new ZENMEZOMakEntry() { ID = 1002, Name = "ไม้สักทอง", Theme = "wood"
		},
		new ZENMEZOMakEntry() { ID = 1003, Name = "หินสลัก", Theme = "rock"
		},
		new ZENMEZOMakEntry() { ID = 1004, Name = "เหล็กกล้า", Theme = "stainless"
		},
		new ZENMEZOMakEntry() { ID = 1005, Name = "หยินหยาง", Theme = "mak_yinyang"
		},
		new ZENMEZOMakEntry() { ID = 1006, Name = "เรซซิ่ง", Theme = "racing"
		},
		new ZENMEZOMakEntry() { ID = 1007, Name = "ชิปคาสิโน", Theme = "casino"
		},
		new ZENMEZOMakEntry() { ID = 1008, Name = "หยกหงส์ฟ้า", Theme = "jade"
		},
		new ZENMEZOMakEntry() { ID = 1009, Name = "มังกรทอง", Theme = "gold"
		},
		new ZENMEZOMakEntry() { ID = 1010, Name = "น็อต", Theme = "nuts"
		},
		new ZENMEZOMakEntry() { ID = 1011, Name = "หนังไฮโซ", Theme = "luxury_leather"
		},
		new ZENMEZOMakEntry() { ID = 1012, Name = "เพชร", Theme = "diamond"
		},
		new ZENMEZOMakEntry() { ID = 1013, Name = "ลูกอมมิ้นท์", Theme = "candy_mint"
		},
		new ZENMEZOMakEntry() { ID = 1014, Name = "กล่องของขวัญ", Theme = "giftbox"
		},
		new ZENMEZOMakEntry() { ID = 1015, Name = "ขนมปังขิง", Theme = "gingerbread"
		},
		new ZENMEZOMakEntry() { ID = 1016, Name = "คริสต์มาสสโนว์", Theme = "chrismas_snow"
		}
	};
	
	/// <summary>
	/// Built from _DB, which is declared above so its initializer runs first; a duplicate ID would
	/// make ToDictionary throw during type initialization.
	/// </summary>
	private static Dictionary<int,ZENMEZOMakEntry> _DBMak = _DB.ToDictionary(v => v.ID);
	
	public static ZENMEZOMakEntry GetMak(int id) {
		ZENMEZOMakEntry m;
		if (_DBMak.TryGetValue(id, out m)) {
			return m;
		}
		
		return _DB[0]; // Default
	}
	
	public static string GetName(int id) {
		ZENMEZOMakEntry m;
		if (_DBMak.TryGetValue(id, out m)) {
			return m.Name;
		}
		return null;
	}
	
	/// <summary>
	/// Loads sprites on every call; ID 1005, for example, gives paths such as
	/// ZENMEZO/UI/Mak/mak_yinyang/black, and a missing asset leaves that field null.
	/// </summary>
	public static ZENMEZOMakTheme GetTheme(int id) {
		ZENMEZOMakEntry m;
		if (_DBMak.TryGetValue(id, out m)) {
			return new ZENMEZOMakTheme {
				black = Resources.Load<Sprite>("ZENMEZO/UI/Mak/" + m.Theme + "/black"),
				black_a = Resources.Load<Sprite>("ZENMEZO/UI/Mak/" + m.Theme + "/black_a"),
				black_king = Resources.Load<Sprite>("ZENMEZO/UI/Mak/" + m.Theme + "/black_king"),
				black_king_a = Resources.Load<Sprite>("ZENMEZO/UI/Mak/" + m.Theme + "/black_king_a"),
				white = Resources.Load<Sprite>("ZENMEZO/UI/Mak/" + m.Theme + "/white"),
				white_a = Resources.Load<Sprite>("ZENMEZO/UI/Mak/" + m.Theme + "/white_a"),
				white_king = Resources.Load<Sprite>("ZENMEZO/UI/Mak/" + m.Theme + "/white_king"),
				white_king_a = Resources.Load<Sprite>("ZENMEZO/UI/Mak/" + m.Theme + "/white_king_a")
			};
		}
		
		return null;
	}
	
}
