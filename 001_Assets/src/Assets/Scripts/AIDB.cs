/*
 * Holds the fixed table of computer opponents and their search settings, and answers lookups by
 * opponent ID. Static field initializers build the brain list first and then the opponent list,
 * whose entries fetch their settings through GetBrain; the static constructor then indexes the
 * opponents by ID. Every public getter except GetBrain goes through that index. Image paths
 * resolve by the current language, falling back to "th". Unknown IDs return null, 0 or false,
 * except in GetAI, which falls back to the entry at list index 1.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Search settings for one difficulty, identified by ID. AIDB reads Time, Depth, RandomTurn and
/// FixDepth from it through its Get methods, and one instance can be shared by several opponent
/// entries.
/// </summary>
public class Brain
{
	public int ID;
	public bool EasyMode;
	public int Random;
	public int Time;
	public int Depth;
	public int RandomTurn;
	public bool FixDepth;
}

/// <summary>
/// One opponent: its display name, per-language resource paths, result texts, point values and the
/// Brain whose settings drive its search.
/// </summary>
public class AIEntry
{
	public int ID;
	public string Name;
	/// <summary>
	/// Each of the four path dictionaries is keyed by language code. Every shown entry lists "th",
	/// "en" and "mm" with the same path for all three, so the language lookup in the getters yields
	/// the same string whichever of those codes is current.
	/// </summary>
	public Dictionary<string, string> ImageProfile;
	public Dictionary<string, string> ImageUIOff;
	public Dictionary<string, string> ImageUIOn;
	public Dictionary<string, string> TalkDataPath;
	public string DrawContent;
	public string LoseContent;
	public string WinContent;
	/// <summary>
	/// PointUndo and PointHint range from 0 down to -5 in the shown entries. Their getters also
	/// return 0 for an unknown ID, so a caller cannot tell that case from ID 0 or ID 200.
	/// </summary>
	public int PointUndo;
	public int PointHint;
	/// <summary>
	/// Reference taken from _DBBrain, not a copy, so entries sharing a brain ID see the same
	/// object. Changing a field on it changes every such entry; IDs 200, 201 and 202, for example,
	/// all use brain 201.
	/// </summary>
	public Brain Brain;
}

public class AIDB
{
	/// <summary>
	/// Must stay declared above _DB. Static field initializers run in textual order, and _DB's
	/// initializer calls GetBrain, which would find this list still null and throw during type
	/// initialization if the two were swapped.
	/// </summary>
	static readonly List<Brain> _DBBrain = new List<Brain>{
		new Brain{ ID = 0, EasyMode = true,  Random = 100, Time = 2, Depth = 		  0, RandomTurn = 0, FixDepth = false },
		new Brain{ ID = 1, EasyMode = true,  Random =   0, Time = 2, Depth =          0, RandomTurn = 0, FixDepth = false },
		new Brain{ ID = 2, EasyMode = false, Random =   0, Time = 2, Depth =          2, RandomTurn = 0, FixDepth = false },	
		new Brain{ ID = 3, EasyMode = false, Random =   0, Time = 2, Depth =          6, RandomTurn = 0, FixDepth = false },
		new Brain{ ID = 4, EasyMode = false, Random =   0, Time = 3, Depth = 		 40, RandomTurn = 0, FixDepth = false },
		new Brain{ ID = 5, EasyMode = false, Random =   0, Time = 5, Depth =         40, RandomTurn = 0, FixDepth = false },
		new Brain{ ID = 101, EasyMode = false, Random = 0, Time = 4, Depth =         40, RandomTurn = 0, FixDepth = false },
		new Brain{ ID = 102, EasyMode = false, Random = 0, Time = 2, Depth = 	      2, RandomTurn = 0, FixDepth = false },
		new Brain{ ID = 103, EasyMode = false, Random = 0, Time = 2, Depth = 	      2, RandomTurn = 0, FixDepth = false },
		new Brain{ ID = 104, EasyMode = false, Random = 0, Time = 5, Depth = 		 45, RandomTurn = 0, FixDepth = false },
		new Brain{ ID = 201, EasyMode = false,  Random = 0, Time = 1, Depth =  4, RandomTurn = 0, FixDepth = true },
		new Brain{ ID = 202, EasyMode = false,  Random = 0, Time = 1, Depth =  6, RandomTurn = 0, FixDepth = true },
		new Brain{ ID = 300, EasyMode = false,  Random = 0, Time = 60, Depth = 12, RandomTurn = 0, FixDepth = true },
	};

	/// <summary>
	/// Index from opponent ID to entry, filled once by the static constructor after _DB is
	/// complete.
	/// </summary>
	static Dictionary<int, AIEntry> _DBAI;

	/// <summary>
	/// The dictionary is built from this list only once, so entries added later are invisible to
	/// the ID-based getters. The element at position 1 is also GetAI's fallback, so inserting or
	/// removing entries ahead of it changes that fallback.
	/// </summary>
	public static readonly List<AIEntry> _DB = new List<AIEntry> {
		new AIEntry{ID = 0, Name = "baby", ImageProfile = new Dictionary<string, string>(){{"th", "TC/_ui/_player/th/ai0"}, {"en","TC/_ui/_player/th/ai0"}, {"mm","TC/_ui/_player/th/ai0"}}, ImageUIOff = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai0"}, {"en","TC/_ui/_ai/th/ai0"}, {"mm","TC/_ui/_ai/th/ai0"}},
			ImageUIOn = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai0_on"}, {"en","TC/_ui/_ai/th/ai0_on"}, {"mm","TC/_ui/_ai/th/ai0_on"}}, TalkDataPath = new Dictionary<string, string>(){{"th", "TC/Prefabs/_character/th/Baby"}, {"en","TC/Prefabs/_character/th/Baby"}, {"mm","TC/Prefabs/_character/th/Baby"}},
			DrawContent = string.Empty, LoseContent = string.Empty, WinContent = string.Empty, PointUndo = 0, PointHint = 0, Brain = GetBrain (0)
		},	
		new AIEntry{ID = 1, Name = "boy", ImageProfile = new Dictionary<string, string>(){{"th", "TC/_ui/_player/th/ai1"}, {"en","TC/_ui/_player/th/ai1"}, {"mm","TC/_ui/_player/th/ai1"}}, ImageUIOff = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai1"}, {"en","TC/_ui/_ai/th/ai1"}, {"mm","TC/_ui/_ai/th/ai1"}},
			ImageUIOn = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai1_on"}, {"en","TC/_ui/_ai/th/ai1_on"}, {"mm","TC/_ui/_ai/th/ai1_on"}}, TalkDataPath = new Dictionary<string, string>(){{"th", "TC/Prefabs/_character/th/Boy"}, {"en","TC/Prefabs/_character/th/Boy"}, {"mm","TC/Prefabs/_character/th/Boy"}},
			DrawContent = string.Empty, LoseContent = string.Empty, WinContent = string.Empty, PointUndo = -1, PointHint = -1, Brain = GetBrain(1)
		},	
		new AIEntry{ID = 2, Name = "maynie", ImageProfile = new Dictionary<string, string>(){{"th", "TC/_ui/_player/th/ai2"}, {"en","TC/_ui/_player/th/ai2"}, {"mm","TC/_ui/_player/th/ai2"}}, ImageUIOff = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai2"}, {"en","TC/_ui/_ai/th/ai2"}, {"mm","TC/_ui/_ai/th/ai2"}},
			ImageUIOn = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai2_on"}, {"en","TC/_ui/_ai/th/ai2_on"}, {"mm","TC/_ui/_ai/th/ai2_on"}}, TalkDataPath = new Dictionary<string, string>(){{"th", "TC/Prefabs/_character/th/Maynee"}, {"en","TC/Prefabs/_character/th/Maynee"}, {"mm","TC/Prefabs/_character/th/Maynee"}},
			DrawContent = string.Empty, LoseContent = string.Empty, WinContent = string.Empty, PointUndo = -2, PointHint = -2, Brain = GetBrain (2)
		},	
		new AIEntry{ID = 3, Name = "suchart", ImageProfile = new Dictionary<string, string>(){{"th", "TC/_ui/_player/th/ai3"}, {"en","TC/_ui/_player/th/ai3"}, {"mm","TC/_ui/_player/th/ai3"}}, ImageUIOff = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai3"}, {"en","TC/_ui/_ai/th/ai3"}, {"mm","TC/_ui/_ai/th/ai3"}},
			ImageUIOn = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai3_on"}, {"en","TC/_ui/_ai/th/ai3_on"}, {"mm","TC/_ui/_ai/th/ai3_on"}}, TalkDataPath = new Dictionary<string, string>(){{"th", "TC/Prefabs/_character/th/PVin"}, {"en","TC/Prefabs/_character/th/PVin"}, {"mm","TC/Prefabs/_character/th/PVin"}},
			DrawContent = string.Empty, LoseContent = string.Empty, WinContent = string.Empty, PointUndo = -3, PointHint = -3, Brain = GetBrain (3)
		},	
		new AIEntry{ID = 4, Name = "old_master", ImageProfile = new Dictionary<string, string>(){{"th", "TC/_ui/_player/th/ai4"}, {"en","TC/_ui/_player/th/ai4"}, {"mm","TC/_ui/_player/th/ai4"}}, ImageUIOff = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai4"}, {"en","TC/_ui/_ai/th/ai4"}, {"mm","TC/_ui/_ai/th/ai4"}},
			ImageUIOn = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai4_on"}, {"en","TC/_ui/_ai/th/ai4_on"}, {"mm","TC/_ui/_ai/th/ai4_on"}}, TalkDataPath = new Dictionary<string, string>(){{"th", "TC/Prefabs/_character/th/OldMaster"}, {"en","TC/Prefabs/_character/th/OldMaster"}, {"mm","TC/Prefabs/_character/th/OldMaster"}},
			DrawContent = string.Empty, LoseContent = string.Empty, WinContent = string.Empty, PointUndo = -4, PointHint = -4, Brain = GetBrain (4)
		},	
		new AIEntry{ID = 5, Name = "xian", ImageProfile = new Dictionary<string, string>(){{"th", "TC/_ui/_player/th/ai5"}, {"en","TC/_ui/_player/th/ai5"}, {"mm","TC/_ui/_player/th/ai5"}}, ImageUIOff = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai5"}, {"en","TC/_ui/_ai/th/ai5"}, {"mm","TC/_ui/_ai/th/ai5"}},
			ImageUIOn = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai5_on"}, {"en","TC/_ui/_ai/th/ai5_on"}, {"mm","TC/_ui/_ai/th/ai5_on"}}, TalkDataPath = new Dictionary<string, string>(){{"th", "TC/Prefabs/_character/th/Xian"}, {"en","TC/Prefabs/_character/th/Xian"}, {"mm","TC/Prefabs/_character/th/Xian"}},
			DrawContent = string.Empty, LoseContent = string.Empty, WinContent = string.Empty, PointUndo = -5, PointHint = -5, Brain = GetBrain (5)
		},	
		//Story
		new AIEntry{ID = 101, Name = "noon", ImageProfile = new Dictionary<string, string>(){{"th", "TC/_ui/_player/th/ai101"}, {"en","TC/_ui/_player/th/ai101"}, {"mm","TC/_ui/_player/th/ai101"}}, ImageUIOff = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai101"}, {"en","TC/_ui/_ai/th/ai101"}, {"mm","TC/_ui/_ai/th/ai101"}},
			ImageUIOn = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai101_on"}, {"en","TC/_ui/_ai/th/ai101_on"}, {"mm","TC/_ui/_ai/th/ai101_on"}}, TalkDataPath = new Dictionary<string, string>(){{"th", "TC/Prefabs/_character/th/Jod"}, {"en","TC/Prefabs/_character/th/Jod"}, {"mm","TC/Prefabs/_character/th/Jod"}},
			DrawContent = string.Empty, LoseContent = string.Empty, WinContent = string.Empty, PointUndo = -4, PointHint = -4, Brain = GetBrain (101)
		},
		new AIEntry{ID = 102, Name = "jeab", ImageProfile = new Dictionary<string, string>(){{"th", "TC/_ui/_player/th/ai102"}, {"en","TC/_ui/_player/th/ai102"}, {"mm","TC/_ui/_player/th/ai102"}}, ImageUIOff = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai102"}, {"en","TC/_ui/_ai/th/ai102"}, {"mm","TC/_ui/_ai/th/ai102"}},
			ImageUIOn = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai102_on"}, {"en","TC/_ui/_ai/th/ai102_on"}, {"mm","TC/_ui/_ai/th/ai102_on"}}, TalkDataPath = new Dictionary<string, string>(){{"th", "TC/Prefabs/_character/th/Jeab"}, {"en","TC/Prefabs/_character/th/Jeab"}, {"mm","TC/Prefabs/_character/th/Jeab"}},
			DrawContent = string.Empty, LoseContent = string.Empty, WinContent = string.Empty, PointUndo = -2, PointHint = -2, Brain = GetBrain (102)
		},
		new AIEntry{ID = 103, Name = "toey", ImageProfile = new Dictionary<string, string>(){{"th", "TC/_ui/_player/th/ai103"}, {"en","TC/_ui/_player/th/ai103"}, {"mm","TC/_ui/_player/th/ai103"}}, ImageUIOff = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai103"}, {"en","TC/_ui/_ai/th/ai103"}, {"mm","TC/_ui/_ai/th/ai103"}},
			ImageUIOn = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai103_on"}, {"en","TC/_ui/_ai/th/ai103_on"}, {"mm","TC/_ui/_ai/th/ai103_on"}}, TalkDataPath = new Dictionary<string, string>(){{"th", "TC/Prefabs/_character/th/Toey"}, {"en","TC/Prefabs/_character/th/Toey"}, {"mm","TC/Prefabs/_character/th/Toey"}},
			DrawContent = string.Empty, LoseContent = string.Empty, WinContent = string.Empty, PointUndo = -2, PointHint = -2, Brain = GetBrain (103)
		},
		new AIEntry{ID = 104, Name = "ja_pichit", ImageProfile = new Dictionary<string, string>(){{"th", "TC/_ui/_player/th/ai104"}, {"en","TC/_ui/_player/th/ai104"}, {"mm","TC/_ui/_player/th/ai104"}}, ImageUIOff = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai104"}, {"en","TC/_ui/_ai/th/ai104"}, {"mm","TC/_ui/_ai/th/ai104"}},
			ImageUIOn = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai104_on"}, {"en","TC/_ui/_ai/th/ai104_on"}, {"mm","TC/_ui/_ai/th/ai104_on"}}, TalkDataPath = new Dictionary<string, string>(){{"th", "TC/Prefabs/_character/th/JaaDrama"}, {"en","TC/Prefabs/_character/th/JaaDrama"}, {"mm","TC/Prefabs/_character/th/JaaDrama"}},
			DrawContent = string.Empty, LoseContent = string.Empty, WinContent = string.Empty, PointUndo = -5, PointHint = -5, Brain = GetBrain (104)
		},
		//Event
		new AIEntry{ID = 200, Name = "baby", ImageProfile = new Dictionary<string, string>(){{"th", "TC/_ui/_player/th/ai0"}, {"en","TC/_ui/_player/th/ai0"}, {"mm","TC/_ui/_player/th/ai0"}}, ImageUIOff = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai0"}, {"en","TC/_ui/_ai/th/ai0"}, {"mm","TC/_ui/_ai/th/ai0"}},
			ImageUIOn = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai0_on"}, {"en","TC/_ui/_ai/th/ai0_on"}, {"mm","TC/_ui/_ai/th/ai0_on"}}, TalkDataPath = new Dictionary<string, string>(){{"th", "TC/Prefabs/_character/th/Baby"}, {"en","TC/Prefabs/_character/th/Baby"}, {"mm","TC/Prefabs/_character/th/Baby"}},
			DrawContent = string.Empty, LoseContent = string.Empty, WinContent = string.Empty, PointUndo = 0, PointHint = 0, Brain = GetBrain (201)
		},	
		new AIEntry{ID = 201, Name = "boy", ImageProfile = new Dictionary<string, string>(){{"th", "TC/_ui/_player/th/ai1"}, {"en","TC/_ui/_player/th/ai1"}, {"mm","TC/_ui/_player/th/ai1"}}, ImageUIOff = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai1"}, {"en","TC/_ui/_ai/th/ai1"}, {"mm","TC/_ui/_ai/th/ai1"}},
			ImageUIOn = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai1_on"}, {"en","TC/_ui/_ai/th/ai1_on"}, {"mm","TC/_ui/_ai/th/ai1_on"}}, TalkDataPath = new Dictionary<string, string>(){{"th", "TC/Prefabs/_character/th/Boy"}, {"en","TC/Prefabs/_character/th/Boy"}, {"mm","TC/Prefabs/_character/th/Boy"}},
			DrawContent = string.Empty, LoseContent = string.Empty, WinContent = string.Empty, PointUndo = -1, PointHint = -1, Brain = GetBrain (201)
		},
		new AIEntry{ID = 202, Name = "maynie", ImageProfile = new Dictionary<string, string>(){{"th", "TC/_ui/_player/th/ai2"}, {"en","TC/_ui/_player/th/ai2"}, {"mm","TC/_ui/_player/th/ai2"}}, ImageUIOff = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai2"}, {"en","TC/_ui/_ai/th/ai2"}, {"mm","TC/_ui/_ai/th/ai2"}},
			ImageUIOn = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai2_on"}, {"en","TC/_ui/_ai/th/ai2_on"}, {"mm","TC/_ui/_ai/th/ai2_on"}}, TalkDataPath = new Dictionary<string, string>(){{"th", "TC/Prefabs/_character/th/Maynee"}, {"en","TC/Prefabs/_character/th/Maynee"}, {"mm","TC/Prefabs/_character/th/Maynee"}},
			DrawContent = string.Empty, LoseContent = string.Empty, WinContent = string.Empty, PointUndo = -2, PointHint = -2, Brain = GetBrain (201)
		},
		new AIEntry{ID = 203, Name = "suchart", ImageProfile = new Dictionary<string, string>(){{"th", "TC/_ui/_player/th/ai3"}, {"en","TC/_ui/_player/th/ai3"}, {"mm","TC/_ui/_player/th/ai3"}}, ImageUIOff = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai3"}, {"en","TC/_ui/_ai/th/ai3"}, {"mm","TC/_ui/_ai/th/ai3"}},
			ImageUIOn = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai3_on"}, {"en","TC/_ui/_ai/th/ai3_on"}, {"mm","TC/_ui/_ai/th/ai3_on"}}, TalkDataPath = new Dictionary<string, string>(){{"th", "TC/Prefabs/_character/th/PVin"}, {"en","TC/Prefabs/_character/th/PVin"}, {"mm","TC/Prefabs/_character/th/PVin"}},
			DrawContent = string.Empty, LoseContent = string.Empty, WinContent = string.Empty, PointUndo = -3, PointHint = -3, Brain = GetBrain (202)
		},
		new AIEntry{ID = 204, Name = "old_master", ImageProfile = new Dictionary<string, string>(){{"th", "TC/_ui/_player/th/ai4"}, {"en","TC/_ui/_player/th/ai4"}, {"mm","TC/_ui/_player/th/ai4"}}, ImageUIOff = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai4"}, {"en","TC/_ui/_ai/th/ai4"}, {"mm","TC/_ui/_ai/th/ai4"}},
			ImageUIOn = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai4_on"}, {"en","TC/_ui/_ai/th/ai4_on"}, {"mm","TC/_ui/_ai/th/ai4_on"}}, TalkDataPath = new Dictionary<string, string>(){{"th", "TC/Prefabs/_character/th/OldMaster"}, {"en","TC/Prefabs/_character/th/OldMaster"}, {"mm","TC/Prefabs/_character/th/OldMaster"}},
			DrawContent = string.Empty, LoseContent = string.Empty, WinContent = string.Empty, PointUndo = -4, PointHint = -4, Brain = GetBrain (202)
		},
		new AIEntry{ID = 205, Name = "xian", ImageProfile = new Dictionary<string, string>(){{"th", "TC/_ui/_player/th/ai5"}, {"en","TC/_ui/_player/th/ai5"}, {"mm","TC/_ui/_player/th/ai5"}}, ImageUIOff = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai5"}, {"en","TC/_ui/_ai/th/ai5"}, {"mm","TC/_ui/_ai/th/ai5"}},
			ImageUIOn = new Dictionary<string, string>(){{"th", "TC/_ui/_ai/th/ai5_on"}, {"en","TC/_ui/_ai/th/ai5_on"}, {"mm","TC/_ui/_ai/th/ai5_on"}}, TalkDataPath = new Dictionary<string, string>(){{"th", "TC/Prefabs/_character/th/Xian"}, {"en","TC/Prefabs/_character/th/Xian"}, {"mm","TC/Prefabs/_character/th/Xian"}},
			DrawContent = string.Empty, LoseContent = string.Empty, WinContent = string.Empty, PointUndo = -5, PointHint = -5, Brain = GetBrain (202)
		}
	};

	/// <summary>
	/// Runs after all static field initializers, so _DB is fully built by the time it is indexed
	/// here.
	/// </summary>
	static AIDB()
	{
		// ToDictionary throws on a repeated key, so two entries with the same ID would make the
		// whole type fail to initialize. Names may repeat (ID 0 and ID 200 are both "baby"), but
		// IDs must stay unique across the normal, story and event groups.
		_DBAI = _DB.ToDictionary (v => v.ID);
	}

	/// <summary>
	/// Linear scan of the thirteen brains by ID, returning the first match. It is called for every
	/// entry while _DB is being built, so it may only touch _DBBrain, never _DB or _DBAI.
	/// </summary>
	public static Brain GetBrain (int id)
	{
		for (var i = 0; i < _DBBrain.Count; i++) {
			var d = _DBBrain [i];
			if (d.ID == id) {
				return d;
			}
		}
		// No brain has this ID. An entry built with such an ID would hold a null Brain, and
		// GetTime, GetDepth, GetRandTurn and GetFixDepth would then throw on it.
		return null;
	}

	/// <summary>
	/// Returns the entry object itself, so a caller that changes its fields changes what every
	/// getter reports for that ID.
	/// </summary>
	public static AIEntry GetAI (int id)
	{
		AIEntry value;
		if (_DBAI.TryGetValue (id, out value)) {
			return value;
		}
		// For an unknown ID this returns whatever sits at list position 1, not a lookup of key 1.
		// With the present order that is the ID 1 entry, so GetAI(999) returns "boy".
		return _DB [1];
	}

	/// <summary>
	/// Unlike GetAI, there is no fallback here: an unknown ID yields null.
	/// </summary>
	public static string GetName (int id)
	{
		AIEntry value;
		if (_DBAI.TryGetValue (id, out value)) {
			return value.Name;
		}
		return null;
	}

	/// <summary>
	/// Tries the language from TCLangDB.GetCurrentLang first, then "th". A code missing from the
	/// entry's dictionary, such as anything other than th, en or mm, still gets the "th" path.
	/// </summary>
	public static string GetImageProfile (int id)
	{
		AIEntry value;
		if (_DBAI.TryGetValue (id, out value)) {
			string s;
			if (value.ImageProfile.TryGetValue(TCLangDB.GetCurrentLang(), out s)) {
				return s;
			}
			if (value.ImageProfile.TryGetValue("th", out s)) {
				return s;
			}
		}
		// Reached only for an unknown ID, or for an entry that lacks both the current language and
		// "th".
		return null;
	}

	/// <summary>
	/// Same two-step language lookup as GetImageProfile, applied to the off-state UI paths.
	/// </summary>
	public static string GetImageUIOff (int id)
	{
		AIEntry value;
		if (_DBAI.TryGetValue (id, out value)) {
			string s;
			if (value.ImageUIOff.TryGetValue(TCLangDB.GetCurrentLang(), out s)) {
				return s;
			}
			if (value.ImageUIOff.TryGetValue("th", out s)) {
				return s;
			}
		}
		return null;
	}

	/// <summary>
	/// Same lookup over the on-state paths; for ID 3, in any of the three languages, it returns the
	/// path ending in ai3_on.
	/// </summary>
	public static string GetImageUIOn (int id)
	{
		AIEntry value;
		if (_DBAI.TryGetValue (id, out value)) {
			string s;
			if (value.ImageUIOn.TryGetValue(TCLangDB.GetCurrentLang(), out s)) {
				return s;
			}
			if (value.ImageUIOn.TryGetValue("th", out s)) {
				return s;
			}
		}
		return null;
	}

	/// <summary>
	/// DrawContent, LoseContent and WinContent are empty strings in every shown entry. A known ID
	/// therefore returns an empty string, and only an unknown ID returns null; the same holds for
	/// the two getters below.
	/// </summary>
	public static string GetDrawContent (int id)
	{
		AIEntry value;
		if (_DBAI.TryGetValue (id, out value)) {
			return value.DrawContent;
		}
		return null;
	}

	public static string GetLoseContent (int id)
	{
		AIEntry value;
		if (_DBAI.TryGetValue (id, out value)) {
			return value.LoseContent;
		}
		return null;
	}

	public static string GetWinContent (int id)
	{
		AIEntry value;
		if (_DBAI.TryGetValue (id, out value)) {
			return value.WinContent;
		}
		return null;
	}

	public static int GetPointUndo (int id)
	{
		AIEntry value;
		if (_DBAI.TryGetValue (id, out value)) {
			return value.PointUndo;
		}
		// Unknown IDs get 0 rather than an exception, which matches the values stored for IDs 0
		// and 200.
		return 0;
	}

	public static int GetPointHint (int id)
	{
		AIEntry value;
		if (_DBAI.TryGetValue (id, out value)) {
			return value.PointHint;
		}
		return 0;
	}

	/// <summary>
	/// Reads through the entry's shared Brain. For example, GetTime(204) reads brain 202 and
	/// returns 1, while GetTime(5) returns 5.
	/// </summary>
	public static int GetTime (int id)
	{
		AIEntry value;
		if (_DBAI.TryGetValue (id, out value)) {
			return value.Brain.Time;
		}
		return 0;
	}

	/// <summary>
	/// ID 104 maps to brain 104 and returns 45; ID 2 returns 2. An unknown ID returns 0.
	/// </summary>
	public static int GetDepth (int id)
	{
		AIEntry value;
		if (_DBAI.TryGetValue (id, out value)) {
			return value.Brain.Depth;
		}
		return 0;
	}

	/// <summary>
	/// RandomTurn is 0 in every brain, so this returns 0 for all shown IDs.
	/// </summary>
	public static int GetRandTurn (int id)
	{
		AIEntry value;
		if (_DBAI.TryGetValue (id, out value)) {
			return value.Brain.RandomTurn;
		}
		return 0;
	}

	/// <summary>
	/// FixDepth is true only in brains 201, 202 and 300, so among the opponents only event IDs 200
	/// to 205 return true.
	/// </summary>
	public static bool GetFixDepth (int id)
	{
		AIEntry value;
		if (_DBAI.TryGetValue (id, out value)) {
			return value.Brain.FixDepth;
		}
		return false;
	}
}
