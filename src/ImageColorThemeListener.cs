using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colours its Image with one colour of the current theme, again on every theme change.
/// </summary>
[RequireComponent(typeof(Image))]
public class ImageColorThemeListener : MonoBehaviour
{
    public enum ThemeColor
    {
        Hint,
        HintCircle,
        NavigationIcon,
        Diamond,
        ButtonBorder,
        ButtonText,
        Background
    }

    public ThemeColor themeColor;

    void OnEnable()
    {
        GameThemeManager.EventThemeChange += OnThemeChanged;
        OnThemeChanged();
    }

    void OnDisable()
    {
        GameThemeManager.EventThemeChange -= OnThemeChanged;
    }

    void OnThemeChanged()
    {
        var theme = GameThemeManager.Theme;
        Color color;
        switch (themeColor)
        {
            case ThemeColor.Hint: color = theme.hintColor; break;
            case ThemeColor.HintCircle: color = theme.hintCircleColor; break;
            case ThemeColor.NavigationIcon: color = theme.navigationIconColor; break;
            case ThemeColor.Diamond: color = theme.diamondColor; break;
            case ThemeColor.ButtonBorder: color = theme.buttonBorderColor; break;
            case ThemeColor.ButtonText: color = theme.buttonTextColor; break;
            default: color = theme.backgroundColor; break;
        }
        GetComponent<Image>().color = color;
    }
}
