/*
 * Loads the saved level order and the saved level number on Awake, then splits the order string on
 * '|'. The first section is kept apart, and each later section is a level's comma-separated list
 * of platform names. getLevelData cycles through these sections by level number.
 */
using System;
using UnityEngine;
public class GameData : MonoBehaviour
{
    public static GameData instance;
    
    private const string DataKey = "data-key";

    /// <summary>
    /// Replaced in Awake by the saved order before it is split.
    /// </summary>
    static string DATA = "1-1,1-2,1-3|1-1|1-1|1-1|1-1|1-1";

    static string FIRST;
    static string[] levels;

    void Awake()
    {
        DATA = PlayerPrefsManager.GetLevelOrder();
        GameConfig.LevelToOpen = PlayerPrefsManager.GetLevel();
        instance = this;
        buildData();

    }

    void buildData() {

        string[] lv = DATA.Split('|');
        
        FIRST = lv[0];

        levels = new string[lv.Length-1];

        for (int i = 1; i < lv.Length; i++)
        {
             levels[i-1] = lv[i];
        }
    }

    public string getLevelData(int level) {

        if(level == -1) {
            return "1-1";
        }

        // Wraps around the list: with 5 sections, level 7 reads index 2.
        int index = (level % levels.Length);

        return levels[index];
    }

    static void SetData(string data) {
        PlayerPrefs.SetString(DataKey, data);
    }

    static string GetData() {
        return PlayerPrefs.GetString(DataKey, "");
    }
}
