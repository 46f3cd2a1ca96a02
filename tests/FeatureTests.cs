/*
 * Drives the whole game through the Game helper, one xUnit fact per feature. Each test runs its
 * body inside Isolated.Run, starts a scene with Game.Start, then acts through taps, drags, clicks
 * and console commands. It then checks scene names, UI texts, TornevelData values and the raw save
 * file. Tests that need a second launch make a data path with Game.NewDataPath and pass it to two
 * Isolated.Run calls, so the second run loads what the first saved. Game.Wait is used for fixed
 * times and Game.WaitFor for conditions with a timeout and a description, while the two static
 * fields collect values from event and tween callbacks.
 */
using System;
using System.IO;
using System.Linq;
using Pelnelin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;

/// <summary>
/// One test for each part of the game, run from its start as the program joins it: the
/// main menu and its play shape, a level, the transition screen, the level menu, handles, hints, daily
/// reward, diamonds and store, themes, localisation, save data, ads, analytics, the developer
/// console, level tools and library pieces.
/// </summary>
public class FeatureTests
{
    /// <summary>
    /// Holds the last number passed by FireManager.EventFireNumberChange. It starts at
    /// int.MinValue, which can't be mistaken for the asserted 0 or -1, so a check passes only if
    /// the event really reported that number.
    /// </summary>
    static int fireSignal = int.MinValue;
    /// <summary>
    /// Set by the DalTween.Scale completion callback; the library test reads it to prove the
    /// callback ran once the tween ended.
    /// </summary>
    static bool tweenDone;

    [Fact]
    public void MainMenuOpensWithThemeParticlesAndFirstLaunchTutorial()
    {
        // Both runs get this data path, so the second launch reads what the first one saved.
        var path = Game.NewDataPath();
        Isolated.Run(() =>
        {
            Game.Start();
            Assert.Equal("MainMenu", Game.Scene);
            Assert.Equal("Tap a line to burn it", Game.Text("FirstTutorialText"));
            Assert.Contains("Classic", Object.FindObjectOfType<Background>().name);
            Assert.Contains("Classic", ParticleController.Instance.name);
            Assert.Equal(GameThemeManager.Theme.mainMenuButtonColor, Game.Find<Image>("RewardButton").color);
            // Clearing FirstOpen and saving makes the second launch behave as a returning player:
            // no first tutorial, and the play shape is shown instead.
            TornevelData.FirstOpen = false;
            Game.Save();
        }, path);
        Isolated.Run(() =>
        {
            Game.Start();
            Assert.Null(Game.Find("FirstTutorial"));
            Assert.NotNull(Game.Find("PlayShape"));
        }, path);
    }

    [Fact]
    public void BurningThePlayShapeOpensLevelOneFirstThenThePackMenu()
    {
        var path = Game.NewDataPath();
        Isolated.Run(() =>
        {
            Game.Start();
            // A tap at (-0.5, -1) hits the main menu's play shape, and burning it starts the
            // transition.
            Game.Tap(-0.5f, -1);
            // Waiting on both the scene name and a cleared TransitionFlag makes sure the level is
            // set up, not still mid-transition, before pack and level are read.
            Game.WaitFor(() => Game.Scene == "Game" && !CustomSceneManager.TransitionFlag, 8, "the Game scene");
            Assert.Equal(TornevelData.PackIdJourney, CustomSceneManager.CurrentPack);
            Assert.Equal(1, CustomSceneManager.CurrentLevel);
            Assert.Equal("1", Game.Text("LevelNo"));
            // FirstOpen reaches the disk with the game's next save: here, the finished level.
            Game.TapHint(0);
            Game.WaitFor(() => Game.Exists("ContinueButton"), 6, "the transition screen");
        }, path);
        Isolated.Run(() =>
        {
            Game.Start();
            // FirstOpen reads back false, so the completion save carried it; with it cleared, the
            // same tap leads to the pack menu instead of level 1.
            Assert.False(TornevelData.FirstOpen);
            Game.Tap(-0.5f, -1);
            Game.WaitFor(() => Game.Scene == "PackMenu", 8, "the PackMenu scene");
        }, path);
    }

    [Fact]
    public void ATapBurnsTheLevelWhichCompletesUnlocksAndMovesOn()
    {
        Isolated.Run(() =>
        {
            Game.Start("Game", 1);
            // The handler keeps only the latest reported number, overwriting fireSignal on each
            // event.
            FireManager.EventFireNumberChange.Register(n => fireSignal = n);
            var shape = Game.Shapes().Single();
            // The starting length lets the test see the line shrink as it burns.
            float length = shape.GetLength();

            Game.Tap(0, 3);
            Assert.Equal(1, Game.Fires);
            Game.Tap(0, -0.8f);
            Assert.Equal(0, fireSignal);
            Game.Wait(0.3f);
            // After 0.3 seconds the shape must have lost more than one unit of length, so the fire
            // spreads over time rather than removing the shape at once.
            Assert.True(shape.GetLength() < length - 1);
            // A second tap on the same spot moves the reported number from 0 to -1.
            Game.Tap(0, -0.8f);
            Assert.Equal(-1, fireSignal);

            Game.WaitFor(() => Explosion.NumberOfExplotion > 0, 3, "the explosion");
            // Unity's overloaded equality makes a destroyed component compare equal to null, so
            // this checks that the explosion destroyed the shape.
            Assert.True(shape == null);
            Game.WaitFor(() => Game.Exists("LevelCompleteText"), 2, "the level complete message");
            Game.WaitFor(() => Game.Exists("ContinueButton"), 6, "the transition screen");
            Assert.True(Game.Exists("AllShapesBurnedText"));
            // Completing level 1 unlocks level 2, and the unlock is written to the save file,
            // found by its key in the raw text.
            Assert.Equal(2, TornevelData.LastUnlockedLevel(TornevelData.PackIdJourney));
            Assert.Contains("journey_pack_last_level", File.ReadAllText(DalDataManager.FilePath));

            // Continue moves to the next level of the same pack, which has two shapes and shows
            // level number 2.
            Game.Click("ContinueButton");
            Game.WaitFor(() => !CustomSceneManager.TransitionFlag, 3, "the next level");
            Assert.Equal(2, CustomSceneManager.CurrentLevel);
            Assert.Equal(2, Game.Shapes().Length);
            Assert.Equal("2", Game.Text("LevelNo"));
        });
    }

    [Fact]
    public void TransitionScreenAnimatesTheChapterGivesItsGiftAndWaitsForContinue()
    {
        Isolated.Run(() =>
        {
            // Unlocking up to level 10 before the start lets the Game scene open at level 10.
            TornevelData.UnlockLevel(TornevelData.PackIdJourney, 10);
            Game.Start("Game", 10);
            // Level 10 needs its handle dragged before the tap; the drag and the tap together
            // complete the level.
            Game.Do("drag 1.4 -2.2 -1.2 0.9 0.5");
            Game.Tap(-1.2f, 2.7f);
            Game.WaitFor(() => Game.Exists("TransitionChapterTitle"), 10, "the transition screen");
            Assert.Equal("Sparks", Game.Text("TransitionChapterTitle"));
            // Before the cascade the screen shows the old state, 4 of 5 chapter levels done at
            // level 10; after it, the screen shows 5/5 and level 11.
            Assert.Equal("4/5", Game.Text("TransitionChapterProgress"));
            Assert.Equal("10", Game.Text("TransitionLevelNo"));

            // The chapter is complete: cascade, then the theme gift, unlocked and saved at once.
            Game.WaitFor(() => Game.Exists("ClaimButton"), 8, "the gift's claim button");
            Assert.Equal("11", Game.Text("TransitionLevelNo"));
            Assert.Equal("5/5", Game.Text("TransitionChapterProgress"));
            // The gift is unlocked and saved before the player claims it, so it is checked ahead
            // of the click.
            Assert.True(TornevelData.IsThemeUnlocked(1));
            Assert.Contains("unlocked_themes", File.ReadAllText(DalDataManager.FilePath));
            Game.Click("ClaimButton");
            // Claiming applies theme 1 at once.
            Assert.Equal(1, GameThemeManager.Theme.id);
            Game.WaitFor(() => !Game.Exists("ClaimButton"), 1, "the popup to close");

            Game.Click("ShareButton");
            // Share is checked by its log line, which carries the completed level number.
            Assert.True(Game.Logged("Share: I burned level 10! Can you?"));
            Game.Click("ThemeButton");
            // The theme menu opens over the transition screen. The scene stays Game and the flag
            // is still set a second later, so the screen keeps waiting for Continue.
            Assert.True(Game.Exists("ThemeMenu(Clone)"));
            Assert.Equal("Game", Game.Scene);
            Game.Wait(1);
            Assert.True(CustomSceneManager.TransitionFlag);

            Game.Click("ContinueButton");
            // Level 10 is the last level of the pack, so Continue leads to the level menu and the
            // transition object is gone.
            Game.WaitFor(() => !CustomSceneManager.TransitionFlag, 3, "the level menu after the pack's last level");
            Assert.Equal("LevelMenu", Game.Scene);
            Assert.False(Game.Exists("LevelTransition(Clone)"));
        });
    }

    [Fact]
    public void LevelMenuShowsChapterProgressAndOpensOnlyUnlockedLevels()
    {
        Isolated.Run(() =>
        {
            // Unlocking up to 7 makes level 7 the current one: chapter 0 reads 5/5, chapter 1
            // reads 1/5, and level 3 shows as completed.
            TornevelData.UnlockLevel(TornevelData.PackIdJourney, 7);
            Game.Start("LevelMenu");
            Game.Wait(0.1f);
            // The test expects the vertical layout group to be switched off 0.1 seconds after the
            // menu starts.
            Assert.False(Object.FindObjectOfType<VerticalLayoutGroup>().enabled);
            Assert.Equal("5/5", Game.Find<Chapter>("C0").progressTextMesh.text);
            Assert.Equal("1/5", Game.Find<Chapter>("C1").progressTextMesh.text);
            Assert.Equal("Sparks", Game.Find<Chapter>("C1").title.text);
            Assert.True(Game.Find<LevelButton>("3").completedFilled.enabled);
            Assert.True(Game.Find<LevelButton>("7").currentDashed.enabled);
            var locked = Game.Find<LevelButton>("9");
            // A locked button shows its stroked shape without its level number.
            Assert.True(locked.unlockedStroked.enabled && !locked.levelNoText.enabled);

            // Clicking locked level 9 must not start any transition.
            Game.Click("9");
            Game.Wait(0.5f);
            Assert.False(CustomSceneManager.TransitionFlag);
            Game.Click("7");
            Game.WaitFor(() => Game.Scene == "Game" && !CustomSceneManager.TransitionFlag, 3, "the Game scene");
            Assert.Equal(7, CustomSceneManager.CurrentLevel);
            // Every button went back to the pool before the menu was destroyed.
            Assert.Equal(0, Game.Count<LevelButton>());
            // Once every button is returned, the pool is expected to hold 700 of them.
            Assert.Equal(700, LevelButtonPool.Instance.transform.childCount);

            Game.Do("scene LevelMenu");
            // Escape in the level menu goes back to the pack menu.
            Game.Do("key Escape");
            Game.WaitFor(() => Game.Scene == "PackMenu", 3, "the PackMenu scene");
        });
    }

    [Fact]
    public void HandlesMoveWithinTheLevelTurnTheShapeAndGoAwayOnFire()
    {
        Isolated.Run(() =>
        {
            Game.Start("Game", 5);
            var handle = Object.FindObjectOfType<ShapeTransformController>();
            var moved = handle.shapeTransform;
            // The drag aims far beyond the level, but the handle ends at about (2.75, -4.89), not
            // (4, -7), and the moved shape's transform has the handle's x and y.
            Game.Do("drag 1.2 -1.5 4 -7 0.5");
            Assert.Equal(2.75f, handle.transform.position.x, 2);
            Assert.Equal(-4.889f, handle.transform.position.y, 2);
            Assert.Equal((Vector2)handle.transform.position, (Vector2)moved.position);

            Game.Tap(-1, 2);
            // Lighting the level removes the handle; Unity's destroyed-object equality makes it
            // compare equal to null.
            Assert.True(handle == null);

            Game.Do("scene Game journey_pack 6");
            var turned = Object.FindObjectOfType<ShapeTransformController>().shapeTransform;
            // On level 6, a drag that starts and ends at the same point must leave the shape
            // turned between 325 and 335 degrees about z.
            Game.Do("drag 1.6 -2.6 1.6 -2.6 1");
            Assert.InRange(turned.rotation.eulerAngles.z, 325f, 335f);
        });
    }

    [Fact]
    public void AHintIsSpentShownAgainForFreeAndUsedByTheTap()
    {
        Isolated.Run(() =>
        {
            // Exactly one hint is given before the start, so spending it leaves zero.
            TornevelData.NumberOfHints = 1;
            Game.Start("Game", 1);
            Assert.Equal("1", Game.Text("HintCount"));
            var hint = Object.FindObjectOfType<Hint>();
            // The hint border stays hidden until the hint is bought.
            Assert.False(hint.hintBorder.activeSelf);

            Game.Click("HintButton");
            Game.Click("UseHintButton");
            Game.WaitFor(() => hint.hintBorder.activeSelf, 1, "the hint");
            // Using the hint takes one from the counter, marks this level's hint as unlocked and
            // saves it.
            Assert.Equal(0, TornevelData.NumberOfHints);
            Assert.True(TornevelData.IsHintUnlocked(TornevelData.PackIdJourney, 1));
            Assert.Contains("journey_pack_hint", File.ReadAllText(DalDataManager.FilePath));

            // Replayed, the unlocked hint shows at once; tapped, it is used.
            Game.Do("scene Game journey_pack 1");
            hint = Object.FindObjectOfType<Hint>();
            // A short wait lets the replayed level show the unlocked hint before it is checked.
            Game.Wait(0.05f);
            Assert.True(hint.Active && hint.hintCenter.activeSelf);
            Game.TapHint(0);
            Assert.False(hint.Active);
            Assert.False(hint.hintBorder.activeSelf);
        });
    }

    [Fact]
    public void DailyRewardCreditsTheDaysDiamondsAndDoublesThemByAd()
    {
        Isolated.Run(() =>
        {
            Game.Start();
            // A fresh save starts with the daily reward available.
            Assert.Equal("Daily Reward", Game.Find<DailyReward>("DailyRewardCanvas").dailyRewardText.text);
            Game.Click("RewardButton");
            Game.Wait(0.6f);
            var gift = Game.Find<ShapeBehaviour>("GiftShape1");
            Assert.Equal(Vector3.zero, gift.transform.position);
            // The first gift sits at the origin; tapping it pays day one, so DailyRewardLastDay
            // becomes 0 and the counter moves to 1.
            Game.Tap(-0.4f, 0.4f);
            Assert.Equal(0, TornevelData.DailyRewardLastDay);
            Assert.Equal(1, TornevelData.DailyRewardCounter);

            Game.WaitFor(() => Game.Exists("DoubleRewardButton"), 8, "the double reward offer");
            // Day one pays 10 diamonds, and the doubled reward brings the total to 20 and saves
            // the counter.
            Assert.Equal(10, TornevelData.NumberOfDiamonds);
            Game.Click("DoubleRewardButton");
            Game.Click("GiveRewardButton");
            Game.WaitFor(() => Game.Text("DailyRewardText") == "See you tomorrow!", 8, "see you tomorrow");
            Assert.Equal(20, TornevelData.NumberOfDiamonds);
            Assert.Contains("daily_reward_counter", File.ReadAllText(DalDataManager.FilePath));

            // Tomorrow's gift is out, but can't be lit today.
            var next = Game.Find<ShapeBehaviour>("GiftShape2");
            // The next day's gift is placed but marked nonFlammable, so tapping it changes neither
            // the counter nor the diamonds.
            Assert.True(next.nonFlammable);
            Game.Tap(0, 0.8f);
            Game.Wait(0.5f);
            Assert.Equal(1, TornevelData.DailyRewardCounter);
            Assert.Equal(20, TornevelData.NumberOfDiamonds);
        });
    }

    [Fact]
    public void DiamondStoreShowsPricesAndGrantsOnlyPaidPurchases()
    {
        Isolated.Run(() =>
        {
            // A fresh save has no diamonds.
            Game.Start();
            Assert.Equal("0", Game.Text("DiamondCount"));
            Game.Click("SettingsButton");
            Game.Click("RestorePurchasesButton");
            // Restoring purchases logs a failure on this platform.
            Assert.True(Game.Logged("RestorePurchases FAIL. Not supported on this platform"));
            Game.Click("SupportButton");
            // Support opens an https address, which is checked through Application.lastOpenedUrl.
            Assert.StartsWith("https://", Application.lastOpenedUrl);
            Game.Click("CloseSettingsButton");

            Game.Click("DiamondButton");
            // The price shown on the button is the store product's localized price string.
            Assert.Equal(Game.Product(IAPManager.PNDiamonds300).localizedPriceString, Game.Text("BuyDiamonds300Price"));
            Assert.Equal("300", Game.Text("BuyDiamonds300Number"));
            // These purchases are made before TestPays, so neither pays: the diamonds stay at 0
            // and the loading popups are gone after 0.1 seconds.
            Assert.True(EventSystem.SimulateClick(Game.Find<Button>("BuyDiamonds100Button")));
            Assert.Equal(1, Game.Count<LoadingPopup>());
            // A second purchase started before the first answers replaces its popup.
            Assert.True(EventSystem.SimulateClick(Game.Find<Button>("BuyDiamonds750Button")));
            Game.Wait(0.1f);
            Assert.Equal(0, Game.Count<LoadingPopup>());
            Assert.Equal(0, TornevelData.NumberOfDiamonds);

            // After TestPays, buying 300 adds 300 diamonds, updates the counter and saves the new
            // total.
            StandardPurchasingModule.TestPays();
            Game.Click("BuyDiamonds300Button");
            Game.Wait(0.1f);
            Assert.Equal(300, TornevelData.NumberOfDiamonds);
            Assert.Equal("300", Game.Text("DiamondCount"));
            Assert.Contains("number_of_diamonds", File.ReadAllText(DalDataManager.FilePath));
        });
    }

    [Fact]
    public void TheSavedThemeIsUsedAtStartAndThePreviewMovesToTheNext()
    {
        var path = Game.NewDataPath();
        Isolated.Run(() =>
        {
            // The preview starts on theme 0. A tap moves it to theme 1, Ember, stores its id, logs
            // the change and swaps the background.
            Game.Start("BackgroundPreview");
            Assert.Equal(0, GameThemeManager.Theme.id);
            Game.Tap(0, 0);
            Assert.Equal(1, TornevelData.ThemeId);
            Assert.True(Game.Logged("Game Theme changed to: Ember"));
            Assert.Contains("Ember", Object.FindObjectOfType<Background>().name);
            Game.Save();
        }, path);
        Isolated.Run(() =>
        {
            // The saved theme is applied at start: its name, the particle controller, the level
            // icon colour and the line material colour all come from Ember.
            Game.Start("Game", 1);
            var theme = GameThemeManager.Theme;
            Assert.Equal("Ember", theme.themeName);
            Assert.Contains("Ember", ParticleController.Instance.name);
            var icon = Game.Find<Image>("ChapterLevelIcon0");
            var line = Game.Find<MeshRenderer>("LineType 0");
            Assert.Equal(theme.levelMenuLevelButtonColor, icon.color);
            Assert.Equal(theme.normalLineColor, line.material.color);

            // SetTheme recolours objects that are already built and replaces the particle
            // controller, so exactly one remains.
            GameThemeManager.SetTheme(0);
            Game.Wait(0.05f);
            Assert.Equal(GameThemeManager.Theme.levelMenuLevelButtonColor, icon.color);
            Assert.NotEqual(theme.levelMenuLevelButtonColor, icon.color);
            Assert.Equal(GameThemeManager.Theme.normalLineColor, line.material.color);
            Assert.Contains("Classic", ParticleController.Instance.name);
            Assert.Equal(1, Game.Count<ParticleController>());
        }, path);
    }

    [Fact]
    public void TextsComeFromTheCsvInTheSavedLanguage()
    {
        var path = Game.NewDataPath();
        Isolated.Run(() =>
        {
            Game.Start();
            // A fresh save uses English.
            Assert.Equal("en", TornevelData.LanguageCode);
            Assert.Equal("Tap a line to burn it", Game.Text("FirstTutorialText"));
            // The language code is stored and saved, so the next start loads Turkish texts.
            TornevelData.LanguageCode = Localizer.Turkish;
            Game.Save();
        }, path);
        Isolated.Run(() =>
        {
            Game.Start();
            Assert.Equal("Yakmak için bir çizgiye dokun", Game.Text("FirstTutorialText"));
            // A localiser added at runtime fills its TextMeshPro text from the HINTS entry, with
            // the parameter 3 substituted.
            var go = new GameObject("Localized");
            var localizer = go.AddComponent<TextMeshUILocalizer>();
            localizer.textId = "HINTS";
            localizer.parameters = new[] { "3" };
            Game.Wait(0.05f);
            Assert.Equal("3 İpucu", go.GetComponent<TMPro.TextMeshProUGUI>().text);
        }, path);
    }

    [Fact]
    public void ProgressHintsDiamondsAndSettingsAreReadBackOnTheNextStart()
    {
        var path = Game.NewDataPath();
        Isolated.Run(() =>
        {
            Game.Start();
            // The progress, hints, diamonds and sound values set here must all survive the save
            // and reload.
            TornevelData.UnlockLevel(TornevelData.PackIdJourney, 3);
            TornevelData.NumberOfHints = 4;
            TornevelData.NumberOfDiamonds = 50;
            TornevelData.SoundOn = false;
            Game.Save();
        }, path);
        Isolated.Run(() =>
        {
            Game.Start();
            Assert.Equal("50", Game.Text("DiamondCount"));
            Game.Do("scene Game journey_pack 1");
            Assert.Equal("4", Game.Text("HintCount"));
            // With level 3 unlocked, the first two levels count as done, so the chapter shows 2/5.
            Assert.Equal("2/5", Game.Text("ChapterProgress"));
            Game.Tap(0, -0.8f);
            // Sound is off: no explosion sound effect is made.
            Assert.Equal(0, Game.Count<ExplotionSoundEffect>());

            // Reset deletes the save file and puts values back to their defaults: sound on and no
            // hints.
            DalDataManager.Reset();
            Assert.False(File.Exists(DalDataManager.FilePath));
            Assert.True(TornevelData.SoundOn);
            Assert.Equal(0, TornevelData.NumberOfHints);
        }, path);
    }

    [Fact]
    public void AdsFollowTheCadenceAndTheFakeAdsAnswer()
    {
        Isolated.Run(() =>
        {
            Game.Start("Game", 5);
            // Tapping at (-1, 2) on level 5 ends in game over, which shows the fake interstitial
            // and banner here.
            Game.Tap(-1, 2);
            Game.WaitFor(() => Game.Exists("FakeInter(Clone)"), 8, "the interstitial");
            Assert.True(Game.Logged("GameAnalytics design: Interstitial"));
            Assert.True(Game.Exists("FakeBanner(Clone)"));
            // Closing the interstitial replays level 5, and its two shapes appear again.
            Game.Click("CloseInterButton");
            Assert.False(Game.Exists("FakeInter(Clone)"));
            Game.WaitFor(() => !CustomSceneManager.TransitionFlag && Game.Shapes().Length == 2, 3, "the replay");
            Assert.Equal(5, CustomSceneManager.CurrentLevel);

            // The second game over is not the fourth eligible call: no interstitial.
            Game.Tap(-1, 2);
            Game.WaitFor(() => CustomSceneManager.TransitionFlag, 8, "the game over");
            Game.Wait(1);
            Assert.False(Game.Exists("FakeInter(Clone)"));
        });
    }

    [Fact]
    public void AnalyticsEventsGoOutOnceReadyAndFunnelStepsOnlyAfterFirstOpen()
    {
        Isolated.Run(() =>
        {
            // With FirstOpen cleared, the level start events are logged but no funnel step is.
            TornevelData.FirstOpen = false;
            Game.Start("Game");
            Assert.True(Game.Logged("Firebase event: EventLevelStart ParameterLevelName=journey_pack, ParameterLevel=1"));
            Assert.True(Game.Logged("GameAnalytics progression: Start journey_pack 1"));
            Assert.False(Game.Logged("Funnel"));

            // After FirstOpen, the hint tap logs the funnel step, and completion logs the complete
            // and play-time events.
            FirebaseSDKManager.FirstOpen();
            Game.TapHint(0);
            Assert.True(Game.Logged("Funnel BurnTap1"));
            Game.WaitFor(() => Game.Logged("GameAnalytics progression: Complete journey_pack 1"), 5, "the complete event");
            Assert.True(Game.Logged("Firebase event: EventLevelDesign ParameterLevelAction=Level_PlayTime"));
        });
    }

    [Fact]
    public void SixTapsOpenTheConsoleWhichRefusesAWrongPassword()
    {
        Isolated.Run(() =>
        {
            Game.Start();
            // Six taps at y = 2, at x = -1 and 1 in this exact order, open the developer console.
            foreach (var x in new[] { -1, 1, -1, -1, 1, 1 })
                Game.Tap(x, 2);
            var console = Object.FindObjectOfType<DevWindow>();
            Assert.NotNull(console);
            Game.Do("type CommandField letmein");
            Game.Click("SendButton");
            // Without a login, a command is answered with Wrong Password.
            Assert.Equal("Wrong Password\n", Game.Text("DevOutput"));

            // Setting the private login field directly skips the password, so the HINT command can
            // be tested: it adds 3 hints and reports it.
            Game.SetField(console, "login", true);
            Game.Do("type CommandField HINT 3");
            Game.Click("SendButton");
            Assert.Equal(3, TornevelData.NumberOfHints);
            Assert.EndsWith("3 hints added\n", Game.Text("DevOutput"));
            Game.Click("CloseDevButton");
            // Closing destroys the console window.
            Assert.Null(Game.Find("DevWindow(Clone)"));
        });
    }

    [Fact]
    public void TheSolverPlaysALevelByItsHints()
    {
        Isolated.Run(() =>
        {
            Game.Start("Game", 9);
            // The solver reports that it started, then plays level 9 by its hints. The test waits
            // up to 20 seconds for the pass line and checks that no failure was logged.
            Assert.StartsWith("solver started", Commands.Run("solve"));
            Game.WaitFor(() => Game.Logged("Level: 9 Passed"), 20, "the solver");
            Assert.False(Game.Logged("failed"));
        });
    }

    [Fact]
    public void LibraryPiecesDrawBurnTweenAnimateAndPutABurntShapeBack()
    {
        Isolated.Run(() =>
        {
            Game.Start("PackMenu");
            // An instance of the current theme's particle controller prefab is made so the burn
            // can be seen in its particle system.
            var particles = Object.Instantiate(GameThemeManager.Theme.particleControllerPrefab).GetComponent<ParticleController>();
            var shapeObject = ShapeGeneration.CreateShapeObject(Vector2.zero, ShapeGeneration.CreateCircle(3));
            var shape = shapeObject.GetComponent<ShapeBehaviour>().shape;
            shapeObject.AddComponent<ShapeTest>();
            Game.Wait(0.05f);
            // A circle built with argument 3 is expected to give 24 vertices in the LineType 0
            // mesh.
            Assert.Equal(3 * 8, Game.Find<MeshFilter>("LineType 0").mesh.vertexCount);

            // Fire is started on the default group's line closest to (0, 1).
            ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default).GetClosestLine(Vector2.up).StartFire();
            Game.Wait(0.1f);
            Assert.True(particles.burningParticleSystem.particleCount > 0);
            Game.WaitFor(() => shapeObject.GetComponent<ShapeBehaviour>() == null, 5, "the burnt shape");
            Assert.Equal(1, Game.Count<Explosion>());
            // 0.7 seconds after the explosion, the object has a ShapeBehaviour again, holding the
            // same shape instance as before the burn.
            Game.Wait(0.7f);
            Assert.Same(shape, shapeObject.GetComponent<ShapeBehaviour>().shape);

            var tweened = new GameObject("Tweened").transform;
            // The particle controller only hosts the coroutine. At 0.25 seconds the scale reads
            // about 2, and by 0.55 seconds it has ended at one with the callback run.
            particles.StartCoroutine(DalTween.Scale(tweened, 0.5f, 0, 2, 1, () => tweenDone = true));
            Game.Wait(0.25f);
            Assert.Equal(2f, tweened.localScale.x, 1);
            Game.Wait(0.3f);
            Assert.Equal(Vector3.one, tweened.localScale);
            Assert.True(tweenDone);

            var sprites = new[] { Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero), Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero) };
            var animated = new GameObject("Animated");
            // Two separate 1x1 sprites let the frames be told apart. The second is shown after
            // 0.15 seconds and the first again after 0.25, so the animation wraps.
            animated.AddComponent<DalSpriteAnimation>().sprites = sprites;
            Game.Wait(0.15f);
            Assert.Same(sprites[1], animated.GetComponent<SpriteRenderer>().sprite);
            Game.Wait(0.1f);
            Assert.Same(sprites[0], animated.GetComponent<SpriteRenderer>().sprite);
        });
    }
}
