/*
 * Keeps a fixed catalog of stamp entries, each with a name, price and sprite loaded from Resources
 * on first use of the class. The static constructor indexes the list by ID, and the getters read
 * that index, returning null or 0 for unknown IDs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TCStampEntry
{
    public int ID;
    public string Name;
    public int Price;
    public Sprite Image;
}

public class StampDB {
    /// <summary>
    /// The index is needed because IDs are sparse: -1 and 999 sit beside 0 to 5, so list position
    /// does not match ID, and _DB[0] holds the ID -1 entry.
    /// </summary>
    static Dictionary<int,TCStampEntry> _DBStamp;

    // Database of stamps in the game available to users
    public static readonly List<TCStampEntry> _DB = new List<TCStampEntry> 
    {
        // Stamps purchased in the game.
        new TCStampEntry { ID = -1, Name = "10 ดวง", Price = 0, Image = Resources.Load<Sprite> ("TC/_ui/_stamp/stamp_vdo") },
        new TCStampEntry { ID = 0, Name = "100 ดวง", Price = 660, Image = Resources.Load<Sprite> ("TC/_ui/_stamp/stamp_1") },
        new TCStampEntry { ID = 1, Name = "60 ดวง", Price = 330, Image = Resources.Load<Sprite> ("TC/_ui/_stamp/stamp_2") },
        new TCStampEntry { ID = 2, Name = "20 ดวง", Price = 132, Image = Resources.Load<Sprite> ("TC/_ui/_stamp/stamp_3") },
        new TCStampEntry { ID = 3, Name = "5 ดวง", Price = 33, Image = Resources.Load<Sprite> ("TC/_ui/_stamp/stamp_4") },

        // Stamp unlockable
        new TCStampEntry { ID = 4, Name = "100 ดวง", Price = 660, Image = Resources.Load<Sprite> ("TC/_ui/_stamp/stamp_5") },
        new TCStampEntry { ID = 5, Name = "100 ดวง", Price = 660, Image = Resources.Load<Sprite> ("TC/_ui/_stamp/stamp_6") },

        new TCStampEntry { ID = 999, Name = "ปิดโฆษณา", Price = 660, Image = Resources.Load<Sprite> ("TC/_ui/_stamp/stamp_noads") },
    };

    static StampDB()
    {
        // Runs after the field initializer has filled _DB. A repeated ID would make ToDictionary
        // throw, and the type would then fail to initialize.
        _DBStamp = _DB.ToDictionary (v => v.ID);
    }

    public static Sprite GetImage( int id ){
        TCStampEntry v;
        if( _DBStamp.TryGetValue( id, out v ) )
        {
            return v.Image;
        }
        // A known ID can also return null here if Resources.Load found no sprite at its path.
        return null;
    }

    public static string GetName( int id ){
        TCStampEntry v;
        if( _DBStamp.TryGetValue( id, out v ) )
        {
            return v.Name;
        }
        return null;
    }

    public static int GetPrice( int id ){
        TCStampEntry v;
        if( _DBStamp.TryGetValue( id, out v ) )
        {
            return v.Price;
        }
        return 0;
    }
}
