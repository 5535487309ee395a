/*
 * Keeps a fixed table of emotion images keyed by integer ID and answers lookups from it. The
 * static constructor copies the list db into the dictionary _Data once, and GetItem and GetIcon
 * both read only _Data. IDs come in groups of nine that share a tens digit, each group pointing
 * into one image folder. These are the same numbers that emotion-pack items list in their Emotions
 * field in ZENMEZOItemsDB. GetIcon turns an entry's Image into a sprite path under the Resources
 * folder.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One emotion: its lookup key and its image path relative to the ZENMEZO/UI/Emotion resource
/// folder.
/// </summary>
public class ZENMEZOEmotionEntry {
	public int		ID		= 0;
	public string	Image	= null;
}

public class ZENMEZOEmotionsDB {
	/// <summary>
	/// Built from db by the static constructor; it is public and writable, so whatever sits here is
	/// what GetItem and GetIcon find.
	/// </summary>
	public static Dictionary<int, ZENMEZOEmotionEntry> _Data;

	/// <summary>
	/// IDs must be distinct, because ToDictionary throws on a duplicate key, and inside the static
	/// constructor that becomes a type initialization failure on first use of the class. Index 0
	/// must stay the ID 0 entry, since GetItem returns db[0] as its fallback.
	/// </summary>
	public static readonly List<ZENMEZOEmotionEntry> db =
		new List<ZENMEZOEmotionEntry>() {
			new ZENMEZOEmotionEntry {
				// Placeholder entry with an empty Image; GetItem hands this object back for any
				// unknown ID.
				ID		= 0,
				Image	= string.Empty
			},
			new ZENMEZOEmotionEntry {
				ID		= 1,
				Image	= "tic1_baby/1",
			},
			new ZENMEZOEmotionEntry {
				ID		= 2,
				Image	= "tic1_baby/2",
			},
			new ZENMEZOEmotionEntry {
				ID		= 3,
				Image	= "tic1_baby/3",
			},
			new ZENMEZOEmotionEntry {
				ID		= 4,
				Image	= "tic1_baby/4",
			},
			new ZENMEZOEmotionEntry {
				ID		= 5,
				Image	= "tic1_baby/5",
			},
			new ZENMEZOEmotionEntry {
				ID		= 6,
				Image	= "tic1_baby/6",
			},
			new ZENMEZOEmotionEntry {
				ID		= 7,
				Image	= "tic1_baby/7",
			},
			new ZENMEZOEmotionEntry {
				ID		= 8,
				Image	= "tic1_baby/8",
			},
			new ZENMEZOEmotionEntry {
				ID		= 9,
				Image	= "tic1_baby/9",
			},
			new ZENMEZOEmotionEntry {
				ID		= 11,
				Image	= "tic2_aromboy/1",
			},
			new ZENMEZOEmotionEntry {
				ID		= 12,
				Image	= "tic2_aromboy/2",
			},
			new ZENMEZOEmotionEntry {
				ID		= 13,
				Image	= "tic2_aromboy/3",
			},
			new ZENMEZOEmotionEntry {
				ID		= 14,
				Image	= "tic2_aromboy/4",
			},
			new ZENMEZOEmotionEntry {
				ID		= 15,
				Image	= "tic2_aromboy/5",
			},
			new ZENMEZOEmotionEntry {
				ID		= 16,
				Image	= "tic2_aromboy/6",
			},
			new ZENMEZOEmotionEntry {
				ID		= 17,
				Image	= "tic2_aromboy/7",
			},
			new ZENMEZOEmotionEntry {
				ID		= 18,
				Image	= "tic2_aromboy/8",
			},
			new ZENMEZOEmotionEntry {
				ID		= 19,
				Image	= "tic2_aromboy/9",
			},
			new ZENMEZOEmotionEntry {
				ID		= 21,
				Image	= "tic3_may/1",
			},
			new ZENMEZOEmotionEntry {
				ID		= 22,
				Image	= "tic3_may/2",
			},
			new ZENMEZOEmotionEntry {
				ID		= 23,
				Image	= "tic3_may/3",
			},
			new ZENMEZOEmotionEntry {
				ID		= 24,
				Image	= "tic3_may/4",
			},
			new ZENMEZOEmotionEntry {
				ID		= 25,
				Image	= "tic3_may/5",
			},
			new ZENMEZOEmotionEntry {
				ID		= 26,
				Image	= "tic3_may/6",
			},
			new ZENMEZOEmotionEntry {
				ID		= 27,
				Image	= "tic3_may/7",
			},
			new ZENMEZOEmotionEntry {
				ID		= 28,
				Image	= "tic3_may/8",
			},
			new ZENMEZOEmotionEntry {
				ID		= 29,
				Image	= "tic3_may/9",
			},
			new ZENMEZOEmotionEntry {
				ID		= 31,
				Image	= "tic4_suchart/1",
			},
			new ZENMEZOEmotionEntry {
				ID		= 32,
				Image	= "tic4_suchart/2",
			},
			new ZENMEZOEmotionEntry {
				ID		= 33,
				Image	= "tic4_suchart/3",
			},
			new ZENMEZOEmotionEntry {
				ID		= 34,
				Image	= "tic4_suchart/4",
			},
			new ZENMEZOEmotionEntry {
				ID		= 35,
				Image	= "tic4_suchart/5",
			},
			new ZENMEZOEmotionEntry {
				ID		= 36,
				Image	= "tic4_suchart/6",
			},
			new ZENMEZOEmotionEntry {
				ID		= 37,
				Image	= "tic4_suchart/7",
			},
			new ZENMEZOEmotionEntry {
				ID		= 38,
				Image	= "tic4_suchart/8",
			},
			new ZENMEZOEmotionEntry {
				ID		= 39,
				Image	= "tic4_suchart/9",
			},
			new ZENMEZOEmotionEntry {
				ID		= 41,
				Image	= "tic5_gumnun/1",
			},
			new ZENMEZOEmotionEntry {
				ID		= 42,
				Image	= "tic5_gumnun/2",
			},
			new ZENMEZOEmotionEntry {
				ID		= 43,
				Image	= "tic5_gumnun/3",
			},
			new ZENMEZOEmotionEntry {
				ID		= 44,
				Image	= "tic5_gumnun/4",
			},
			new ZENMEZOEmotionEntry {
				ID		= 45,
				Image	= "tic5_gumnun/5",
			},
			new ZENMEZOEmotionEntry {
				ID		= 46,
				Image	= "tic5_gumnun/6",
			},
			new ZENMEZOEmotionEntry {
				ID		= 47,
				Image	= "tic5_gumnun/7",
			},
			new ZENMEZOEmotionEntry {
				ID		= 48,
				Image	= "tic5_gumnun/8",
			},
			new ZENMEZOEmotionEntry {
				ID		= 49,
				Image	= "tic5_gumnun/9",
			},
			new ZENMEZOEmotionEntry {
				ID		= 51,
				Image	= "tic6_zeantao/1",
			},
			new ZENMEZOEmotionEntry {
				ID		= 52,
				Image	= "tic6_zeantao/2",
			},
			new ZENMEZOEmotionEntry {
				ID		= 53,
				Image	= "tic6_zeantao/3",
			},
			new ZENMEZOEmotionEntry {
				ID		= 54,
				Image	= "tic6_zeantao/4",
			},
			new ZENMEZOEmotionEntry {
				ID		= 55,
				Image	= "tic6_zeantao/5",
			},
			new ZENMEZOEmotionEntry {
				ID		= 56,
				Image	= "tic6_zeantao/6",
			},
			new ZENMEZOEmotionEntry {
				ID		= 57,
				Image	= "tic6_zeantao/7",
			},
			new ZENMEZOEmotionEntry {
				ID		= 58,
				Image	= "tic6_zeantao/8",
			},
			new ZENMEZOEmotionEntry {
				ID		= 59,
				Image	= "tic6_zeantao/9",
			},
		};

	/// <summary>
	/// Static field initializers run before this body, so db is already filled when it is indexed
	/// by ID here.
	/// </summary>
	static ZENMEZOEmotionsDB() {
		_Data = db.ToDictionary(v => v.ID);
	}

	public ZENMEZOEmotionsDB() {
	}

	public static ZENMEZOEmotionEntry GetItem(int id) {
		ZENMEZOEmotionEntry data;

		// A miss falls back to db[0], so the result is never null; for example GetItem(10) returns
		// the ID 0 entry, because the table has no multiples of ten above zero.
		if (_Data.TryGetValue(id, out data))
			return data;
		else {
			return db[0];
		}
	}

	public static UnityEngine.Sprite GetIcon(int id) {
		ZENMEZOEmotionEntry data;

		// There is no fallback here, unlike GetItem: an unknown ID gives null, while ID 0 is found
		// and goes on to the load. For ID 23 the path is ZENMEZO/UI/Emotion/tic3_may/3.
		if (_Data.TryGetValue(id, out data)) {
			return UnityEngine.Resources.Load<UnityEngine.Sprite>("ZENMEZO/UI/Emotion/" + data.Image);
		}
		else
			return null;
	}
}
