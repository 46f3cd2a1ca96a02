using System;
using System.Collections.Generic;
using Pelnelin;
using UnityEngine;

/// <summary>
/// The current theme: the one saved as TornevelData.ThemeId, or the one last set. Each theme's
/// Setup runs once, the first time it becomes current.
/// </summary>
[UnitySingleton(UnitySingletonAttribute.Type.LoadedFromResources, false, "GameThemeManager")]
public class GameThemeManager : UnitySingleton<GameThemeManager>
{
    public GameThemeList themeList;

    /// <summary>
    /// Raised once per change, when Theme already returns the new theme.
    /// </summary>
    public static event Action EventThemeChange;

    static GameTheme theme;
    static int themeId;
    static readonly HashSet<GameTheme> setUpThemes = new HashSet<GameTheme>();

    /// <summary>
    /// Reads the saved id again when it changed since; an unknown id gives the list's first theme.
    /// Setting it saves the theme's id.
    /// </summary>
    public static GameTheme Theme
    {
        get
        {
            if (theme == null || themeId != TornevelData.ThemeId)
            {
                var themes = Instance.themeList;
                themeId = TornevelData.ThemeId;
                theme = themes.GetTheme(themeId);
                if (theme == null)
                    theme = themes.themes[0];
                SetUp(theme);
            }
            return theme;
        }
        set
        {
            SetUp(value);
            theme = value;
            themeId = value.id;
            TornevelData.ThemeId = value.id;
            if (EventThemeChange != null)
                EventThemeChange();
        }
    }

    public static void SetTheme(int id)
    {
        Theme = Instance.themeList.GetTheme(id);
    }

    static void SetUp(GameTheme gameTheme)
    {
        if (setUpThemes.Add(gameTheme))
            gameTheme.Setup();
    }
}
