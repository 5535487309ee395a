/*
 * Holds a fixed table of bot profiles keyed by ID, which the static constructor indexes into
 * _Data. GetBot falls back to the ID 0 entry for unknown IDs. GetIcon returns null instead, and
 * picks between two sprite names by mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ZENMEZOBotEntry {
	public int		ID		= 0;
	public string	Name	= null;
	public string	LastName= null;
	public string	Icon	= null;
	public	string	Gender	= null;
}

public class ZENMEZOBotDB {
	public static Dictionary<int, ZENMEZOBotEntry> _Data;

	/// <summary>
	/// IDs must be unique for ToDictionary, and the first element must stay the ID 0 entry that
	/// GetBot returns on a miss.
	/// </summary>
	public static readonly List<ZENMEZOBotEntry> db = new List<ZENMEZOBotEntry>()
	{
		new ZENMEZOBotEntry{
			ID		= 0,
			Name	= "-",
			LastName= "-",
			Icon	= "-",
			Gender	= "female"
		},
		

		new ZENMEZOBotEntry{
			ID		= 1,
			Name	= "น้องฟะห์",
			LastName= string.Empty,
			Icon	= "sian3",
			Gender	= "female"
		},
		new ZENMEZOBotEntry{
			ID		= 2,
			Name	= "เซียนกอล์ฟ",
			LastName= string.Empty,
			Icon	= "sian4",
			Gender	= "male"
		},
		new ZENMEZOBotEntry{
			ID		= 3,
			Name	= "เซียนนิค",
			LastName= string.Empty,
			Icon	= "sian1",
			Gender	= "male"
		},
		new ZENMEZOBotEntry{
			ID		= 4,
			Name	= "เซียนเก้า",
			LastName= string.Empty,
			Icon	= "sian6",
			Gender	= "male"
		},
		new ZENMEZOBotEntry{
			ID		= 5,
			Name	= "เซียนต่าย",
			LastName= string.Empty,
			Icon	= "sian5",
			Gender	= "male"
		},
		new ZENMEZOBotEntry{
			ID		= 6,
			Name	= "เซียนโบ้",
			LastName= string.Empty,
			Icon	= "sian2",
			Gender	= "male"
		}
	};


	static ZENMEZOBotDB() {
		_Data = db.ToDictionary(v => v.ID);
	}

	public ZENMEZOBotDB() {
	}

	public static ZENMEZOBotEntry GetBot(int id)
	{
		ZENMEZOBotEntry data;
		if (_Data.TryGetValue(id, out data))
			return data;
		else
		{
			return db[0];
		}
	}

	/// <summary>
	/// Mode 0 appends "mini" to the icon name, and any other mode uses the name as it is: bot 3
	/// with Icon sian1 loads ZENMEZO/UI/Char/sian1mini for mode 0 and ZENMEZO/UI/Char/sian1
	/// otherwise.
	/// </summary>
	public static UnityEngine.Sprite GetIcon(int id, int mode)
	{
		ZENMEZOBotEntry data;

		if (_Data.TryGetValue(id, out data)) {
			if (mode == 0) {
			    return UnityEngine.Resources.Load<UnityEngine.Sprite>("ZENMEZO/UI/Char/" + data.Icon + "mini");
			} else {
			    return UnityEngine.Resources.Load<UnityEngine.Sprite>("ZENMEZO/UI/Char/" + data.Icon);
			}
		}
		return null;
	}
}
