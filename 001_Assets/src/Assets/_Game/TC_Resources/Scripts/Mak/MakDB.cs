/*
 * Keeps a fixed catalog of mak entries, each tying an integer ID to a name, alias, price, MakType
 * and a prefab loaded from Resources when the class is first used. The field initializer builds
 * the list, then the static constructor indexes it by ID, and every getter reads that index.
 * Unknown IDs never throw; each getter returns its own fallback instead.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TCMakEntry
{
    public int ID;
    public string Name;
    public string Alias;
    public int Price;
    public MakType Type;
    public GameObject Theme;
}

public class MakDB
{
    /// <summary>
    /// Lookup index keyed by ID. It is filled once from _DB, so any entry added to the list later
    /// is not seen by any getter.
    /// </summary>
    static Dictionary<int,TCMakEntry> _DBMak;

    // Database of maks in the game available to users
    public static readonly List<TCMakEntry> _DB = new List<TCMakEntry> 
    {
        // Default types
        new TCMakEntry { ID = 0, Name = "makCrownCap", Alias = "_default", Price = 0, Type = MakType.NORMAL, Theme = Resources.Load ("TC/Prefabs/_mak/mak_default") as GameObject},
        new TCMakEntry { ID = 1, Name = "makTeakWood", Alias = "_wood", Price = 300, Type = MakType.NORMAL, Theme = Resources.Load ("TC/Prefabs/_mak/mak_wood") as GameObject },
        new TCMakEntry { ID = 2, Name = "makMarble", Alias = "_rock", Price = 1000, Type = MakType.NORMAL,  Theme = Resources.Load ("TC/Prefabs/_mak/mak_rock") as GameObject },
        new TCMakEntry { ID = 3, Name = "makJade", Alias = "_jade", Price = 3000, Type = MakType.NORMAL, Theme = Resources.Load ("TC/Prefabs/_mak/mak_jade") as GameObject },

        // Achievement Type
        new TCMakEntry { ID = 4, Name = "noon", Alias = "_jod1", Price = 0, Type = MakType.ACHIVEMENT, Theme = Resources.Load ("TC/Prefabs/_mak/mak_jod") as GameObject},
        new TCMakEntry { ID = 5, Name = "jeab", Alias = "_jeab1", Price = 0, Type = MakType.ACHIVEMENT, Theme = Resources.Load ("TC/Prefabs/_mak/mak_jeab") as GameObject},
        new TCMakEntry { ID = 6, Name = "toey", Alias = "_toey1", Price = 0, Type = MakType.ACHIVEMENT, Theme = Resources.Load ("TC/Prefabs/_mak/mak_toey") as GameObject},
        new TCMakEntry { ID = 7, Name = "ja_pichit", Alias = "_jaa_drama1", Price = 0, Type = MakType.ACHIVEMENT, Theme = Resources.Load ("TC/Prefabs/_mak/mak_jaa_drama") as GameObject},
        

        // Tactic
        new TCMakEntry { ID = 8, Name = "baby", Alias = "_baby", Price = 0, Type = MakType.TACTIC_ACHIVEMENT, Theme = Resources.Load ("TC/Prefabs/_mak/mak_baby") as GameObject},
        new TCMakEntry { ID = 9, Name = "boy", Alias = "_boy", Price = 0,Type = MakType.TACTIC_ACHIVEMENT, Theme = Resources.Load ("TC/Prefabs/_mak/mak_boy") as GameObject},
        new TCMakEntry { ID = 10, Name = "maynie", Alias = "_girl", Price = 0, Type = MakType.TACTIC_ACHIVEMENT, Theme = Resources.Load ("TC/Prefabs/_mak/mak_girl") as GameObject},
        new TCMakEntry { ID = 11, Name = "suchart", Alias = "_win", Price = 0, Type = MakType.TACTIC_ACHIVEMENT, Theme = Resources.Load ("TC/Prefabs/_mak/mak_win") as GameObject},
        new TCMakEntry { ID = 12, Name = "old_master", Alias = "_older", Price = 0, Type = MakType.TACTIC_ACHIVEMENT, Theme = Resources.Load ("TC/Prefabs/_mak/mak_older") as GameObject},
    };

    /// <summary>
    /// Static field initializers run before this body, so _DB is already filled here. ToDictionary
    /// throws on a repeated ID, which would make the whole type fail to initialize.
    /// </summary>
    static MakDB()
    {
        _DBMak = _DB.ToDictionary (v => v.ID);
    }

    /// <summary>
    /// Counts the index, which matches the size of _DB because the IDs must be unique.
    /// </summary>
    public static int Count { 
        get { return _DBMak.Count; }
    }

    /// <summary>
    /// An unknown ID falls back to the first list entry, so GetMak(99) returns the ID 0 entry
    /// rather than null.
    /// </summary>
    public static TCMakEntry GetMak( int id ){
        TCMakEntry v;
        if( _DBMak.TryGetValue( id, out v ) )
        {
            return v;
        }
        return _DB[0];
    }

    /// <summary>
    /// Unlike GetMak, an unknown ID yields null here, so callers must check the result before using
    /// the name.
    /// </summary>
    public static string GetName( int id ){
        TCMakEntry v;
        if( _DBMak.TryGetValue( id, out v ) )
        {
            return v.Name;
        }
        return null;
    }

    public static int GetPrice( int id ){
        TCMakEntry v;
        if( _DBMak.TryGetValue( id, out v ) )
        {
            return v.Price;
        }
        return 0;
    }

    /// <summary>
    /// Unknown IDs report MakType.NORMAL, which matches the type of the fallback entry that GetMak
    /// returns.
    /// </summary>
    public static MakType GetType( int id ){
        TCMakEntry v;
        if( _DBMak.TryGetValue( id, out v ) )
        {
            return v.Type;
        }
        return MakType.NORMAL;
    }
}
