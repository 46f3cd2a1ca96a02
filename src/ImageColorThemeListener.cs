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
        HintCircle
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
        GetComponent<Image>().color = themeColor == ThemeColor.Hint ? theme.hintColor : theme.hintCircleColor;
    }
}
