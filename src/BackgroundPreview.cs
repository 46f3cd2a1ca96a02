/*
 * Each mouse click moves to the next theme in the manager's list, wrapping back to the first, and
 * stores the new id in TornevelData. If the current theme is not found, the loop ends at Count, so
 * with two or more themes index 1 is chosen.
 */
using UnityEngine;

public class BackgroundPreview : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            NextTheme();
        }
    }

    public static void NextTheme()
    {
        var idx = 0;
        var themes = Pelnelin.UnitySingleton<GameThemeManager>.Instance.themeList.themes;
        var currTheme = GameThemeManager.Theme;

        for (idx = 0; idx < themes.Count; idx++)
        {
            if (themes[idx] == currTheme)
                break;
        }

        GameThemeManager.Theme = themes[(idx + 1) % themes.Count];
        Debug.Log("Game Theme changed to: " + GameThemeManager.Theme.name);
        TornevelData.ThemeId = GameThemeManager.Theme.id;
    }
}
