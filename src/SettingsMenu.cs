/*
 * Hooks up the settings buttons: one restores store purchases, and the other records an analytics
 * event and opens the support request page in the browser.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    public Button supportButton;
    public Button restorePurchasesButton;

    private void Awake()
    {
        restorePurchasesButton.onClick.AddListener(() =>
        {
            Pelnelin.UnitySingleton<IAPManager>.Instance.RestorePurchases();
        });

        supportButton.onClick.AddListener(() =>
        {
            AnalyticsWrapper.SendSupportButtonClicked();
            Application.OpenURL("https://support.example/hc/en-us/requests/new");
        });
    }   
}
