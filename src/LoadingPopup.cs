/*
 * A full-screen loading overlay with a spinning circle, loaded from Resources. The static methods
 * keep at most one instance through a shared reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPopup : MonoBehaviour
{
    public RectTransform loadingCircle;
    public Image backgroundImage;

    /// <summary>
    /// The popup currently shown, or null once HideLoadingPopup has destroyed it.
    /// </summary>
    private static GameObject loadingPopup = null;

    private void Awake()
    {
        Color backgroundColor = GameThemeManager.Theme.backgroundColor;
        // Keeps the theme's background colour at half opacity so the screen behind stays visible.
        backgroundColor.a = .5f;
        backgroundImage.color = backgroundColor;
    }

    public static void ShowLoadingPopup()
    {
        // A popup still shown is replaced, so the one kept is the only one on screen.
        HideLoadingPopup();
        loadingPopup = Instantiate(Resources.Load("LoadingPopup") as GameObject);
    }

    public static void HideLoadingPopup()
    {
        if (loadingPopup != null)
        {
            Destroy(loadingPopup);
            loadingPopup = null;
        }
    }

    private System.Collections.IEnumerator Start()
    {
        var rot = 0f;
        while (this != null && this.enabled)
        {
            loadingCircle.rotation = Quaternion.Euler(new Vector3(0, 0, rot));
            // Turns the circle clockwise at 50 degrees per second, frame-rate independent. The
            // loop stops when the popup is destroyed.
            rot -= Time.deltaTime * 50f;
            yield return null;
        }
    }
}
