/*
 * Keeps a fixed list of table entries, indexed by ID in the static constructor. GetTable falls
 * back to the first entry for unknown IDs, while GetSprite returns null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TCTableEntry
{
	public int ID;
	public string Name;
	public string Image;
}

public class TableDB {
	static Dictionary<int, TCTableEntry> _DBTable;

	// Database of tables in the game available to users
	public static readonly List<TCTableEntry> _DB = new List<TCTableEntry> 
	{
		new TCTableEntry { ID = 0, Name = "พื้นฐาน", Image = "table" },
		new TCTableEntry { ID = 1, Name = "ฝาขวด", Image = "table" },
	};

	static TableDB()
	{
		_DBTable = _DB.ToDictionary (v => v.ID);
	}

	public static TCTableEntry GetTable( int id ){
		TCTableEntry v;
		if( _DBTable.TryGetValue( id, out v ) )
		{
			return v;
		}
		return _DB[0];
	}

    public static Sprite GetSprite( int id ){
        TCTableEntry v;
        if( _DBTable.TryGetValue( id, out v ) )
        {
            // Loads from "TC/Table/" plus the entry's image name on every call. Both current
            // entries use "table", so they resolve to the same sprite.
            return Resources.Load<Sprite>("TC/Table/" + v.Image);
        }
        return null;
    }
}
