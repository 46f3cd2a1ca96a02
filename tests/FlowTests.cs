/*
 * Checks the rules of the screens around a level with the same Game helper: scene transitions and
 * their handler coroutines, the replay and gift paths of the transition screen, the hint menu and
 * hint tutorial, and the daily reward cycle. The static coroutines are registered on the
 * transition events and either count finished handlers in outEnded and inEnded or cancel a
 * transition through its TransitionInfo. Tests that need a second launch share one data path
 * between two Isolated.Run calls.
 */
using System;
using System.Collections;
using System.IO;
using Pelnelin;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;

/// <summary>
/// The rules of the screens around a level: transitions, hints, daily reward.
/// </summary>
public class FlowTests
{
    /// <summary>
    /// Count how many outgoing and incoming transition handlers have finished, so the transition
    /// test can see which waits are over.
    /// </summary>
    static int outEnded, inEnded;

    /// <summary>
    /// Ends after 0.3 seconds, well before LongOut, so the pair shows whether the transition waits
    /// for the slowest outgoing handler.
    /// </summary>
    static IEnumerator ShortOut(TransitionInfo info)
    {
        yield return new WaitForSeconds(0.3f);
        outEnded++;
    }

    static IEnumerator LongOut(TransitionInfo info)
    {
        yield return new WaitForSeconds(0.6f);
        outEnded++;
    }

    static IEnumerator SlowIn(TransitionInfo info)
    {
        yield return new WaitForSeconds(0.3f);
        inEnded++;
    }

    /// <summary>
    /// Sets cancelTransition on the TransitionInfo it is given and ends at once, which stops the
    /// transition before any scene change.
    /// </summary>
    static IEnumerator Cancel(TransitionInfo info)
    {
        info.cancelTransition = true;
        yield break;
    }

    [Fact]
    public void TransitionWaitsForEveryHandlerSetsTheLevelAndCanBeCancelled()
    {
        Isolated.Run(() =>
        {
            Game.Start("PackMenu");
            CustomSceneManager.TransitionOutEvent.RegisterCoroutine(ShortOut);
            CustomSceneManager.TransitionOutEvent.RegisterCoroutine(LongOut);
            CustomSceneManager.TransitionInEvent.RegisterCoroutine(SlowIn);
            // Level 4 and the expert pack are set as soon as the transition starts, before any
            // handler finishes.
            CustomSceneManager.DoTransition(new TransitionInfo(TransitionInfo.Direction.LeftToRight, "PackMenu", "BackgroundPreview", 4, TornevelData.PackIdExpert));
            Assert.True(CustomSceneManager.TransitionFlag);
            Assert.Equal(4, CustomSceneManager.CurrentLevel);
            Assert.Equal(TornevelData.PackIdExpert, CustomSceneManager.CurrentPack);
            // A second transition asked for while one is running is ignored and logged.
            CustomSceneManager.DoTransition(new TransitionInfo(TransitionInfo.Direction.LeftToRight, "PackMenu", "Game"));
            Assert.True(Game.Logged("Transition to Game ignored"));

            // At 0.45 seconds ShortOut has finished but LongOut hasn't, and the scene is still
            // PackMenu, so loading waits for every outgoing handler.
            Game.Wait(0.45f);
            Assert.Equal(1, outEnded);
            Assert.Equal("PackMenu", Game.Scene);
            Game.WaitFor(() => Game.Scene == "BackgroundPreview", 0.3f, "the scene load");
            Assert.Equal(2, outEnded);
            Assert.True(CustomSceneManager.TransitionFlag);
            // The flag stays set after the load until SlowIn ends.
            Game.WaitFor(() => !CustomSceneManager.TransitionFlag, 0.5f, "the incoming handler");
            Assert.Equal(1, inEnded);

            // SlowIn stays registered. inEnded still at 1 afterwards shows that a cancelled
            // transition never reaches the incoming handlers, and the level and pack keep 4 and
            // expert.
            CustomSceneManager.TransitionOutEvent.UnregisterCoroutine(ShortOut);
            CustomSceneManager.TransitionOutEvent.UnregisterCoroutine(LongOut);
            CustomSceneManager.TransitionOutEvent.RegisterCoroutine(Cancel);
            CustomSceneManager.DoTransition(new TransitionInfo(TransitionInfo.Direction.LeftToRight, "BackgroundPreview", "Game", 2, TornevelData.PackIdJourney));
            Game.Wait(0.2f);
            Assert.False(CustomSceneManager.TransitionFlag);
            Assert.Equal("BackgroundPreview", Game.Scene);
            Assert.Equal(4, CustomSceneManager.CurrentLevel);
            Assert.Equal(TornevelData.PackIdExpert, CustomSceneManager.CurrentPack);
            Assert.Equal(1, inEnded);
        });
    }

    [Fact]
    public void AReplayedLevelGoesOnAtOnceAndAPackGiftOpensThePackMenu()
    {
        Isolated.Run(() =>
        {
            // With theme 1 already unlocked, the gift for completing this chapter is the pack, as
            // the second half checks.
            TornevelData.UnlockLevel(TornevelData.PackIdJourney, 5);
            TornevelData.UnlockTheme(1);
            Game.Start("Game", 1);
            Game.TapHint(0);
            Game.WaitFor(() => Game.Exists("TransitionLevelNo"), 6, "the transition screen");
            Game.Wait(0.05f);
            // A replayed level shows no Continue button; the transition goes on to level 2 by
            // itself and counts no completed level.
            Assert.False(Game.Exists("ContinueButton"));
            Game.WaitFor(() => !CustomSceneManager.TransitionFlag, 3, "the next level");
            Assert.Equal(2, CustomSceneManager.CurrentLevel);
            Assert.Equal(0, TornevelData.NumberOfCompletedLevels);

            // Level 5 again: the chapter is complete, its next gift is the pack.
            Game.Do("scene Game journey_pack 5");
            Game.Do("drag 1.2 -1.5 -1 0 0.5");
            Game.TapHint(0);
            Game.WaitFor(() => Game.Exists("ClaimButton"), 10, "the gift's claim button");
            Assert.True(TornevelData.IsPackUnlocked(TornevelData.PackIdExpert));
            Game.Click("ClaimButton");
            // Claiming the pack gift goes straight to the pack menu, and neither the gift popup
            // nor the transition screen is left behind.
            Game.WaitFor(() => Game.Scene == "PackMenu", 1, "the pack menu");
            Game.Wait(0.5f);
            Assert.False(CustomSceneManager.TransitionFlag);
            Assert.False(Game.Exists("ChapterGiftPopup(Clone)"));
            Assert.False(Game.Exists("LevelTransition(Clone)"));
        });
    }

    [Fact]
    public void HintMenuShakesWithNoneLeftAndARewardedAdGivesOne()
    {
        Isolated.Run(() =>
        {
            Game.Start("Game", 1);
            Game.Click("HintButton");
            var count = Game.Find<RectTransform>("HintMenuCount");
            // The rest position of the count lets the test see the shake: it moves right after the
            // failed use and is back after 0.4 seconds.
            var rest = count.anchoredPosition;
            Game.Click("UseHintButton");
            Assert.NotEqual(rest, count.anchoredPosition);
            Game.Wait(0.4f);
            Assert.Equal(rest, count.anchoredPosition);
            Assert.False(TornevelData.IsHintUnlocked(TornevelData.PackIdJourney, 1));

            // Closing the rewarded ad gives nothing. Giving the reward adds one hint, starts the
            // rewarded timer at close to 60 minutes and logs the ad's end.
            Game.Click("RewardedHintButton");
            Game.Click("CloseRewardedButton");
            Assert.Equal(0, TornevelData.NumberOfHints);
            Game.Click("RewardedHintButton");
            Game.Click("GiveRewardButton");
            Assert.Equal(1, TornevelData.NumberOfHints);
            Assert.Equal("1", Game.Text("HintMenuCount"));
            Assert.InRange(DalTimer.GetRemainingTime(RewardedHintButton.RewardedTimerKey).TotalMinutes, 59, 60);
            Assert.True(Game.Logged("GameAnalytics design: RewardedEnd:RewardedHintButton"));
        });
    }

    /// <summary>
    /// Scans Assets.LevelExtras for the entry whose value is the hint tutorial prefab and returns
    /// its level key, or 0 when none matches.
    /// </summary>
    static int TutorialLevel()
    {
        foreach (var extra in Assets.LevelExtras)
            if (extra.Value == Prefabs.HintTutorial)
                return extra.Key;
        return 0;
    }

    [Fact]
    public void HintTutorialGivesTwoHintsOnlyTheFirstTime()
    {
        var path = Game.NewDataPath();
        Isolated.Run(() =>
        {
            // The host is started by hand after the current level is set, so the Game scene opens
            // on the tutorial level.
            Game.Register();
            CustomSceneManager.CurrentLevel = TutorialLevel();
            HostSetup.Start("Game");
            Game.Click("TutorialHintButton");
            Game.Click("TutorialUseHintButton");
            Assert.True(Game.Exists("FingerTutorial(Clone)"));
            Game.TapHint(0);
            Game.WaitFor(() => Game.Exists("ThanksButton"), 3, "the gift stage");
            // The game is paused while the gift stage is shown. It resumes on Thanks, which gives
            // 2 hints and unlocks this level's hint.
            Assert.True(GameState.Paused);
            Game.Wait(0.05f);
            Assert.Equal("You got 2 free hints!", Game.Text("TutorialFreeHintText"));
            Game.Click("ThanksButton");
            Assert.False(GameState.Paused);
            Assert.Equal(2, TornevelData.NumberOfHints);
            Assert.True(TornevelData.IsHintUnlocked(TornevelData.PackIdJourney, TutorialLevel()));
            Assert.False(Game.Exists("HintTutorial(Clone)"));
        }, path);
        Isolated.Run(() =>
        {
            Game.Register();
            CustomSceneManager.CurrentLevel = TutorialLevel();
            HostSetup.Start("Game");
            // On the second launch the tutorial is marked as shown and isn't created again.
            Assert.True(TornevelData.HintTutorialShowed);
            Assert.False(Game.Exists("HintTutorial(Clone)"));
        }, path);
    }

    [Fact]
    public void TransformHintCompletesItsHandleAndTheButtonWigglesOnTheFifthLoad()
    {
        Isolated.Run(() =>
        {
            // Level 5's hint is unlocked before the start, so its handle hint is shown, but the
            // hint stays inactive until the handle is moved.
            TornevelData.UnlockHint(TornevelData.PackIdJourney, 5);
            Game.Start("Game", 5);
            var hint = Object.FindObjectOfType<Hint>();
            var handle = Object.FindObjectOfType<ShapeTransformControllerHint>();
            var shape = handle.shapeTransformController.shapeTransform;
            Assert.True(Game.Exists("ArrowContainer"));
            Assert.False(hint.Active);

            // Dragging the handle to near (-0.85, 0.1) completes it: the hint handle goes away,
            // the shape lands exactly on (-1, 0, 0) and the hint becomes active.
            Game.Do("drag 1.2 -1.5 -0.85 0.1 0.5");
            Assert.True(handle == null);
            Assert.Equal(new Vector3(-1, 0, 0), shape.position);
            Assert.True(hint.Active);

            var button = Game.Find<RectTransform>("HintButton");
            // Level 5 is reloaded four more times. The button has no rotation before each reload,
            // and after the fifth load it does.
            for (int load = 2; load <= 5; load++)
            {
                Assert.Equal(Quaternion.identity, button.rotation);
                Game.Do("scene Game journey_pack 5");
                button = Game.Find<RectTransform>("HintButton");
                Game.Wait(0.1f);
            }
            Assert.NotEqual(Quaternion.identity, button.rotation);
        });
    }

    [Fact]
    public void DailyRewardPaysByTheDayWrapsAfterTheSeventhAndComesBackNextDay()
    {
        var path = Game.NewDataPath();
        Isolated.Run(() =>
        {
            // Counter 6 is the seventh day: it pays 500 diamonds and wraps the counter back to 0.
            TornevelData.DailyRewardCounter = 6;
            Game.Start();
            Game.Click("RewardButton");
            Game.Wait(0.6f);
            Game.Tap(0, 0.8f);
            Game.WaitFor(() => Game.Exists("DoubleRewardButton"), 8, "the double reward offer");
            Assert.Equal(500, TornevelData.NumberOfDiamonds);
            Assert.Equal(0, TornevelData.DailyRewardCounter);
            // A closed ad pays nothing more.
            Game.Click("DoubleRewardButton");
            Game.Click("CloseRewardedButton");
            // After the closed ad the next gift appears, and a second later the total is still
            // 500.
            Game.WaitFor(() => Game.Find<ShapeBehaviour>("GiftShape1") != null, 3, "the next gift");
            Game.Wait(1);
            Assert.Equal(500, TornevelData.NumberOfDiamonds);
            // Played yesterday as far as the next start knows.
            PlayerPrefs.SetString("DalDay.firstOpen", DateTime.Now.AddDays(-1).ToLongDateString());
        }, path);
        Isolated.Run(() =>
        {
            Game.Start();
            Assert.Equal("Daily Reward", Game.Find<DailyReward>("DailyRewardCanvas").dailyRewardText.text);
            Game.Click("RewardButton");
            Game.Wait(0.6f);
            // On a new day the first gift is flammable again, so it can be lit.
            Assert.False(Game.Find<ShapeBehaviour>("GiftShape1").nonFlammable);
        }, path);
    }
}
