/*
 * Finds a theme by id with a linear scan that returns the first match, so duplicate ids resolve to
 * the earliest entry. An unknown id logs an error and returns null.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Burn/GameThemeList")]
public class GameThemeList : ScriptableObject {

    public List<GameTheme> themes = new List<GameTheme>();

    public GameTheme GetTheme(int themeId)
    {
        for (int i = 0; i < themes.Count; i++)
        {
            if (themes[i].id == themeId)
            {
                return themes[i];
            }
        }
        
        Debug.LogError("There is no theme with the given id");
        return null;
    }
}
