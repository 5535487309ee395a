/*
 * Catalogue of board styles, each with a numeric ID, a display name and a theme folder key, plus
 * lookups that read a dictionary built from the list when the class initializes. For unknown IDs,
 * GetTable falls back to the first entry and GetName returns null. GetTheme loads the two tile
 * sprites for a theme and falls back to the wood tiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ZENMEZOTableEntry {
	public int ID;
	public string Name;
	public string Theme;
}

public class ZENMEZOTableTheme {
	public Sprite tile_white;
	public Sprite tile_black;
}

public class ZENMEZOTableDB {
	
	/// <summary>
	/// Index 0 (ID 1101, theme wood) is the default that GetTable returns, so order matters.
	/// </summary>
	public static readonly List<ZENMEZOTableEntry> _DB = new List<ZENMEZOTableEntry>() {
		new ZENMEZOTableEntry() { ID = 1101, Name = "ไม้สักทอง", Theme = "wood"
		},
		new ZENMEZOTableEntry() { ID = 1102, Name = "ม้าหินอ่อน", Theme = "marble"
		},
		new ZENMEZOTableEntry() { ID = 1103, Name = "ลายขาวดำ", Theme = "blackwhite"
		},
		new ZENMEZOTableEntry() { ID = 1104, Name = "กระจกแก้ว", Theme = "glass"
		},
		new ZENMEZOTableEntry() { ID = 1105, Name = "แผ่นเหล็ก", Theme = "metal"
		},
		new ZENMEZOTableEntry() { ID = 1106, Name = "เคฟล่า", Theme = "racing"
		},
		new ZENMEZOTableEntry() { ID = 1107, Name = "ผ้ายีนส์", Theme = "jeans"
		},
		new ZENMEZOTableEntry() { ID = 1108, Name = "หนังนูบัค", Theme = "leather"
		},
		new ZENMEZOTableEntry() { ID = 1109, Name = "หนังไฮโซ", Theme = "luxury_leather"
		},
		new ZENMEZOTableEntry() { ID = 1110, Name = "หยกเขียว", Theme = "jade"
		},
		new ZENMEZOTableEntry() { ID = 1111, Name = "ทองคำแท้", Theme = "gold"
		},
		new ZENMEZOTableEntry() { ID = 1112, Name = "คริสตัล", Theme = "diamond"
		},
		new ZENMEZOTableEntry() { ID = 1113, Name = "กล่องกระดาษ", Theme = "candy_box"
		},
		new ZENMEZOTableEntry() { ID = 1114, Name = "แกรนิตกากเพชร", Theme = "marble_gitter"
		},
		new ZENMEZOTableEntry() { ID = 1115, Name = "ขนมปังขิง", Theme = "gingerbread"
		},
		new ZENMEZOTableEntry() { ID = 1116, Name = "คริสต์มาสสโนว์", Theme = "christmas_snow"
		}
	};

	private static Dictionary<int, ZENMEZOTableEntry> _DBTable = _DB.ToDictionary(v => v.ID);
	
	public static ZENMEZOTableEntry GetTable(int id) {
		ZENMEZOTableEntry entry;
		if (_DBTable.TryGetValue(id, out entry)) {
			return entry;
		}
		
		return _DB[0]; // Default
	}
	
	public static string GetName(int id) {
		ZENMEZOTableEntry table;
		if (_DBTable.TryGetValue(id, out table)) {
			return table.Name;
		}
		return null;
	}
	
	/// <summary>
	/// tile1 fills tile_white and tile2 fills tile_black. ID 1102, for example, loads
	/// ZENMEZO/UI/Table/marble/tile1 and tile2, and each call loads the sprites again.
	/// </summary>
	public static ZENMEZOTableTheme GetTheme(int id) {
		ZENMEZOTableEntry table;
		if (_DBTable.TryGetValue(id, out table)) {
			return new ZENMEZOTableTheme{
				tile_white = Resources.Load<Sprite>("ZENMEZO/UI/Table/" + table.Theme + "/tile1"),
				tile_black = Resources.Load<Sprite>("ZENMEZO/UI/Table/" + table.Theme + "/tile2")
			};
		}
		
		// An unknown ID gets the wood paths written out here rather than _DB[0]'s theme. This
		// default matches GetTable's default only while the first entry's theme is wood.
		return new ZENMEZOTableTheme{
			tile_white = Resources.Load<Sprite>("ZENMEZO/UI/Table/wood/tile1"),
			tile_black = Resources.Load<Sprite>("ZENMEZO/UI/Table/wood/tile2")
		};
	}
	
}
