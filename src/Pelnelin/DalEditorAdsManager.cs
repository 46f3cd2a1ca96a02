/*
 * Stands in for real ads by instantiating the FakeInter, FakeBanner and FakeRewarded prefabs from
 * Resources. Each "is showing" check tests the held object against null, and Unity's overloaded
 * null check turns true once the object is destroyed. So when a fake ad destroys itself on a
 * button click, it reads as no longer showing.
 */
using UnityEngine;

namespace Pelnelin
{
    public class DalEditorAdsManager
    {
        GameObject inter;
        GameObject banner;
        GameObject rewarded;

        public delegate void RewardedCallback(bool watched);

        public bool IsInterstitialShowing()
        {
            return inter != null;
        }

        public void ShowInterstitial()
        {
            // Each call makes a new instance and points the field at it; any earlier instance is
            // no longer tracked.
            inter = GameObject.Instantiate(Resources.Load("FakeInter") as GameObject);
        }

        public void ShowBanner()
        {
            // The null check keeps at most one banner alive through repeated calls.
            if (banner == null)
            {
                banner = GameObject.Instantiate(Resources.Load("FakeBanner") as GameObject);
            }
        }

        public void HideBanner()
        {
            GameObject.Destroy(banner);
            banner = null;
        }

        public bool IsBannerVisible()
        {
            return banner != null;
        }

        public bool IsRewardedShowing()
        {
            return rewarded != null;
        }

        public void ShowRewarded(RewardedCallback rewardedCallback)
        {
            // The prefab must carry a DalFakeRewarded component. Its Awake has already run inside
            // Instantiate, so its own listeners that destroy the object are registered before
            // these.
            var script = GameObject.Instantiate(Resources.Load("FakeRewarded") as GameObject).GetComponent<DalFakeRewarded>();
            rewarded = script.gameObject;

            script.closeButton.onClick.AddListener(() =>
            {
                // Closing reports false, and the reward button below reports true; each click
                // invokes the callback once.
                rewardedCallback(false);
            });

            script.giveRewardButton.onClick.AddListener(() =>
            {
                rewardedCallback(true);
            });
        }
    }
}
