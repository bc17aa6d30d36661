/*
 * Static state that persists across scene reloads: LevelToOpen is the level number and LevelIndex
 * the platform within it.
 */
using UnityEngine;

public static class GameConfig
{
    public static int LevelToOpen;

    public static int LevelIndex;
}
