/*
 * A fake rewarded ad that survives scene loads and draws at canvas order 20. Either button
 * destroys it, and the watched or closed result reaches the caller through listeners that
 * DalEditorAdsManager adds to the same buttons after Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelnelin
{
    public class DalFakeRewarded : MonoBehaviour
    {
        public Button closeButton;
        public Button giveRewardButton;

        void Awake()
        {
            GameObject.DontDestroyOnLoad(gameObject);
            GetComponent<Canvas>().sortingOrder = 20;

            closeButton.onClick.AddListener(() =>
            {
                GameObject.Destroy(gameObject);
            });

            giveRewardButton.onClick.AddListener(() =>
            {
                GameObject.Destroy(gameObject);
            });
        }
    }
}
