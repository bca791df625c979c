using UnityEngine;

/// <summary>
/// Progress and unlocks, kept in PlayerPrefs: the lands done, the levels done in each land, the
/// locks opened on the map, and the purchases as the store answers them.
/// </summary>
public class UnlockManager
{
    public static UnlockManager instance = new UnlockManager();

    /// <summary>
    /// The land picked last on the map, 1..3.
    /// </summary>
    public static int currentMap = 1;

    public static int GetMapDone()
    {
        return PlayerPrefs.GetInt("MapDone", 0);
    }

    public static void SaveMapDone(int map)
    {
        if (map > GetMapDone())
        {
            PlayerPrefs.SetInt("MapDone", map);
        }
    }

    public static int GetHardLevelDone() { return GetLevelDone(1); }
    public static int GetSoftLevelDone() { return GetLevelDone(2); }
    public static int GetCottonLevelDone() { return GetLevelDone(3); }

    public static int GetLevelDone(int subjectIndex)
    {
        return PlayerPrefs.GetInt("LevelDone_" + subjectIndex, 0);
    }

    /// <summary>
    /// Levels are done in order, so the count is the highest slot (1..6) done.
    /// </summary>
    public static void SaveLevelDone(int subjectIndex, int slot)
    {
        if (slot > GetLevelDone(subjectIndex))
        {
            PlayerPrefs.SetInt("LevelDone_" + subjectIndex, slot);
        }
    }

    public bool GetMapSceneUnlockStatus(string id)
    {
        return PlayerPrefs.GetInt("Unlocked_" + id, 0) == 1;
    }

    public void SaveMapSceneUnlocked(string id)
    {
        PlayerPrefs.SetInt("Unlocked_" + id, 1);
    }

    public bool GetUnlockFullVersion()
    {
        return IsPurchased(IapPopup.IapShopType.Full_Level);
    }

    /// <summary>
    /// A product is purchased only when the store says it owns it.
    /// </summary>
    public bool IsPurchased(IapPopup.IapShopType type)
    {
        return PluginManager.Instance.IsOwned(IapPopup.GetProductId(type));
    }
}
