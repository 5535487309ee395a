/*
 * Stores the player's progress in PlayerPrefs as a single encoded hashtable under
 * "SavedPlayerData". Save and Load use the same six keys, and Load casts each entry straight back,
 * so it expects a record written by Save. BackupOldData runs once for old data: it tops up stamps,
 * saves them, resets the old state, and then writes the stamp count back.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;

[Serializable]
public class TCCollectData
{
    public int stamps;
    public string levelstatus;
    public int currentbeginnerlevel;
    public int currentadvancedlevel;
    public int currentexpertlevel;
    /// <summary>
    /// Length is the ID of the last expert tactic, so for a last ID of 120 there are 120 zero
    /// entries.
    /// </summary>
    public int[] levelstar = new int[TCTacticDB._DBExpert.Last().ID];
}

public class CollectedData
{
    private static CollectedData _Instance = null;

    public int stamps;

    public static CollectedData GetInstance()
    {
        if (_Instance == null)
        {
            _Instance = new CollectedData();
        }

        return _Instance;
    }

    public void BackupOldData()
    {
        // Runs before reading "Point" so the stamps it works out are included in the backup.
        TCGiveStampForOldMap.GetInstance().CalculateStamp();

        // Only stamps is filled; levelstatus stays null and levelstar stays all zeros in the saved
        // record.
        TCCollectData data = new TCCollectData();
        data.stamps = PlayerPrefs.GetInt("Point");

        Save(data);

        TCGame.GetInstance().ResetOldData();

        // Written back after ResetOldData, so "Point" holds the backed-up count whatever the reset
        // left there.
        PlayerPrefs.SetInt("Point", data.stamps);
        PlayerPrefs.SetInt("FirstInitializedNewVersion", 1);
    }

    public TCCollectData Load()
    {
        string hashTableArray = PlayerPrefs.GetString("SavedPlayerData", string.Empty);
        // Each int entry is unboxed directly, so a missing key fails instead of giving 0.
        Hashtable hashTable = (Hashtable)Pritaza.Utils.decode(hashTableArray, true);

        return new TCCollectData
        {
            stamps = (int)hashTable["stamps"],
            levelstatus = hashTable["levelstatus"] == null ? null : hashTable["levelstatus"].ToString(),
            levelstar = (int[])hashTable["levelstar"],
            currentbeginnerlevel = (int)hashTable["currentbeginnerlevel"],
            currentadvancedlevel = (int)hashTable["currentadvancedlevel"],
            currentexpertlevel = (int)hashTable["currentexpertlevel"]
        };
    }

    public void Save(TCCollectData data)
    {
        Hashtable hashTable = new Hashtable();
        hashTable["stamps"] = data.stamps;
        hashTable["levelstatus"] = data.levelstatus;
        hashTable["levelstar"] = data.levelstar;
        hashTable["currentbeginnerlevel"] = data.currentbeginnerlevel;
        hashTable["currentadvancedlevel"] = data.currentadvancedlevel;
        hashTable["currentexpertlevel"] = data.currentexpertlevel;
        PlayerPrefs.SetString("SavedPlayerData", Pritaza.Utils.encode(hashTable, true));
    }
}
