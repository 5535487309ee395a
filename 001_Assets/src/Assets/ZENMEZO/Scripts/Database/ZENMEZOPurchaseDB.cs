/*
 * Maps store product ID strings to an image index through a dictionary built once in the static
 * constructor; GetImage returns 0 for any ID that is not in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class ZENMEZOPurchaseEntry {
	public string ID;
	public int ImageIndex;
}

public class ZENMEZOPurchaseDB {
	
	public static Dictionary<string,ZENMEZOPurchaseEntry> _Data;
	
	/// <summary>
	/// The two ID prefixes each list the same eight suffixes with indexes 0 to 7 in the same order,
	/// so entries with matching suffixes share an image.
	/// </summary>
	public static readonly List<ZENMEZOPurchaseEntry> _DB = new List<ZENMEZOPurchaseEntry>() {
		new ZENMEZOPurchaseEntry () { ID = "com.selderio.thaicheckers_zenmezo.gold_a1", ImageIndex = 0
		},
		new ZENMEZOPurchaseEntry () { ID = "com.selderio.thaicheckers_zenmezo.gold_t1", ImageIndex = 1
		},
		new ZENMEZOPurchaseEntry () { ID = "com.selderio.thaicheckers_zenmezo.gold_t4", ImageIndex = 2
		},
		new ZENMEZOPurchaseEntry () { ID = "com.selderio.thaicheckers_zenmezo.gold_t10", ImageIndex = 3
		},
		new ZENMEZOPurchaseEntry () { ID = "com.selderio.thaicheckers_zenmezo.gold_t20", ImageIndex = 4
		},
		new ZENMEZOPurchaseEntry () { ID = "com.selderio.thaicheckers_zenmezo.gold_t50", ImageIndex = 5
		},
		new ZENMEZOPurchaseEntry () { ID = "com.selderio.thaicheckers_zenmezo.gold_t60", ImageIndex = 6
		},
		new ZENMEZOPurchaseEntry () { ID = "com.selderio.thaicheckers_zenmezo.disableads_t2", ImageIndex = 7
		},
		new ZENMEZOPurchaseEntry () { ID = "com.selderio.makhosonline.gold_a1", ImageIndex = 0
		},
		new ZENMEZOPurchaseEntry () { ID = "com.selderio.makhosonline.gold_t1", ImageIndex = 1
		},
		new ZENMEZOPurchaseEntry () { ID = "com.selderio.makhosonline.gold_t4", ImageIndex = 2
		},
		new ZENMEZOPurchaseEntry () { ID = "com.selderio.makhosonline.gold_t10", ImageIndex = 3
		},
		new ZENMEZOPurchaseEntry () { ID = "com.selderio.makhosonline.gold_t20", ImageIndex = 4
		},
		new ZENMEZOPurchaseEntry () { ID = "com.selderio.makhosonline.gold_t50", ImageIndex = 5
		},
		new ZENMEZOPurchaseEntry () { ID = "com.selderio.makhosonline.gold_t60", ImageIndex = 6
		},
		new ZENMEZOPurchaseEntry () { ID = "com.selderio.makhosonline.disableads_t2", ImageIndex = 7
		},
	};
	
	/// <summary>
	/// Runs after the static field initializers, so _DB is already filled; a duplicate ID would
	/// make ToDictionary throw here.
	/// </summary>
	static ZENMEZOPurchaseDB() {
		_Data = _DB.ToDictionary(v => v.ID);
	}
	
	/// <summary>
	/// An unknown ID gives 0, the same index as the gold_a1 entries, so a caller cannot tell a miss
	/// from a hit; a null id throws from TryGetValue.
	/// </summary>
	public static int GetImage(string id) {
		ZENMEZOPurchaseEntry e;
		if (_Data.TryGetValue (id, out e)) {
			return e.ImageIndex;
		}
		return 0;
	}
	
}
