/*
 * Finds a level button by the name LevelButton.Setup gives it; negative numbers fall back to level
 * 1.
 */
using UnityEngine;

public static class LevelMenuHelper
{
    public static GameObject FindLevel(int level)
    {
        if(level < 0)
        {
            level = 1;
        }
        return GameObject.Find(level + "");
    }
}
