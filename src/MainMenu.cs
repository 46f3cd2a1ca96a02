/*
 * Drives the main menu. It creates the shared services, shows the first-run tutorial, hides it
 * while reward mode is on or once a fire starts, and leaves the scene when the play shape is
 * cleared. On first run it goes straight to the game; otherwise it goes to the pack menu.
 */
using Pelnelin;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject firstTutorial;

    private void Awake()
    {
        // These are touched here so the singletons exist before anything on the menu uses them.
        UnitySingleton<BackgroundParticles>.TouchInstance();
        UnitySingleton<IAPManager>.TouchInstance();
        DalDay.Init();
        Instantiate(GameThemeManager.Theme.particleControllerPrefab);
    }

    private void Start()
    {
        if (!TornevelData.FirstOpen)
        {
            firstTutorial.SetActive(false);
        }
        else
        {
            FirebaseSDKManager.FirstOpen();
        }

        StartCoroutine(DevWindow.CheckDevMode());
    }

    private void OnEnable()
    {
        ShapeBehaviour.EventClear.Register(OnShapeCleared);
        FireManager.EventFireStarted.Register(OnFireStarted);
        DailyReward.RewardModeEvent.Register(OnRewardedMode);
    }

    private void OnDisable()
    {
        ShapeBehaviour.EventClear.Unregister(OnShapeCleared);
        FireManager.EventFireStarted.Unregister(OnFireStarted);
        DailyReward.RewardModeEvent.Unregister(OnRewardedMode);
    }

    private void OnRewardedMode(bool rewardModeOn)
    {
        // Only affects first-run players, because for everyone else Start has already hidden the
        // tutorial.
        if (TornevelData.FirstOpen)
        {
            if (rewardModeOn)
            {
                firstTutorial.SetActive(false);
            }
            else
            {
                firstTutorial.SetActive(true);
            }
        }
    }

    private void OnFireStarted(Vector2 firePos)
    {
        if (firstTutorial.activeSelf)
        {
            // Shrinks the tutorial to nothing over 0.3 s before deactivating it, so it doesn't
            // just vanish.
            firstTutorial.transform.DOScale(0, .3f).OnComplete(() => firstTutorial.SetActive(false));
        }
    }

    private void OnShapeCleared(ShapeBehaviour shape)
    {
        if (shape.groupId == ShapeGroup.Id.Default) // Main menu play button is clicked
            StartCoroutine(Play());
    }

    private System.Collections.IEnumerator Play()
    {
        // Leaving the scene waits for every running explosion to finish.
        while (Explosion.NumberOfExplotion != 0) // Wait for explosions
            yield return null;
        FirebaseSDKManager.MainMenuPlayButton();
        if (TornevelData.FirstOpen)
        {
            // The flag is cleared before the transition so the tutorial and the direct jump happen
            // only on the first run.
            TornevelData.FirstOpen = false;
            var transitionInfo =
                new TransitionInfo(TransitionInfo.Direction.LeftToRight,
                                   "MainMenu",
                                   "Game",
                                   1,
                                   "journey_pack");
            CustomSceneManager.DoTransition(transitionInfo);
        }
        else
        {
            var transitionInfo =
                new TransitionInfo(TransitionInfo.Direction.LeftToRight,
                                   "MainMenu",
                                   "PackMenu",
                                   -1,
                                   "?");
            CustomSceneManager.DoTransition(transitionInfo);
        }
    }
}
