/*
 * A lazily created singleton that counts the saved old-map levels with status 2 and adds one point
 * for each to the "Point" pref.
 */
using UnityEngine;

/* Stamps for the levels cleared on the old tactic map (100 levels) */
public class TCGiveStampForOldMap
{
    private static TCGiveStampForOldMap _Instance = null;

    private const int STAMP_PER_LEVEL = 1;

    public static TCGiveStampForOldMap GetInstance()
    {
        if (_Instance == null)
        {
            _Instance = new TCGiveStampForOldMap();
        }

        return _Instance;
    }

    public void CalculateStamp()
    {
        int[] levelStatus = TCGame.GetInstance().LoadAllOldLevelStatus();
        // No saved statuses means nothing is added.
        if (levelStatus == null)
        {
            return;
        }
        int stamp = 0;
        for (int i = 0; i < levelStatus.Length; i++)
        {
            if (levelStatus[i] == 2)
            {
                stamp += STAMP_PER_LEVEL;
            }
        }
        // Example: statuses {2, 1, 2} add 2 to Point.
        PlayerPrefs.SetInt("Point", PlayerPrefs.GetInt("Point") + stamp);
    }
}
