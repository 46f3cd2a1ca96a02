/*
 * A fake interstitial that survives scene loads, draws at canvas order 20 and destroys itself when
 * its close button is clicked, which makes DalEditorAdsManager.IsInterstitialShowing return false.
 * closeButton must be assigned on the prefab.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelnelin
{
    public class DalFakeInter : MonoBehaviour
    {
        public Button closeButton;

        void Awake()
        {
            GameObject.DontDestroyOnLoad(gameObject);
            GetComponent<Canvas>().sortingOrder = 20;

            closeButton.onClick.AddListener(() =>
            {
                GameObject.Destroy(gameObject);
            });
        }
    }
}
