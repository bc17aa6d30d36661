using UnityEngine;

public static class PlayerPrefsManager
{
    private const string LevelKey = "level";
    private const string LevelOrderKey = "level_order";

    public static int GetLevel()
    {
        return PlayerPrefs.GetInt(LevelKey, 0);
    }

    public static void SetLevel(int level)
    {
        PlayerPrefs.SetInt(LevelKey, level);
    }

    public static void OnLevelEnd(int level)
    {
        SetLevel(level);
    }

    /// <summary>
    /// the saved level order, remote config's order while none is saved.
    /// </summary>
    public static string GetLevelOrder()
    {
        return PlayerPrefs.GetString(LevelOrderKey, FirebaseManager.GetValue("level_order"));
    }

    public static void SetLevelOrder(string order)
    {
        PlayerPrefs.SetString(LevelOrderKey, order);
    }
}
