using UnityEngine;
using UnityEngine.UI;

public class LoadingPopup : MonoBehaviour
{
    public RectTransform loadingCircle;
    public Image backgroundImage;

    private static GameObject loadingPopup = null;

    private void Awake()
    {
        Color backgroundColor = GameThemeManager.Theme.backgroundColor;
        backgroundColor.a = .5f;
        backgroundImage.color = backgroundColor;
    }

    public static void ShowLoadingPopup()
    {
        // Each call instantiates a new copy of the "LoadingPopup" resource and keeps only the
        // latest one, so only that one can be hidden.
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
        // Spins at 50 degrees per second, clockwise, until the component is destroyed or disabled.
        while (this != null && this.enabled)
        {
            loadingCircle.rotation = Quaternion.Euler(new Vector3(0, 0, rot));
            rot -= Time.deltaTime * 50f;
            yield return null;
        }
    }
}
