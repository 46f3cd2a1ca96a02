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
/// One test for each job of the game (JOBS.md, 1 to 17), run from its start as the program joins it.
/// </summary>
public class JobTests
{
    static int fireSignal = int.MinValue;
    static int rewarded;
    static bool tweenDone;

    [Fact]
    public void Job01_MainMenuOpensWithThemeParticlesAndFirstLaunchTutorial()
    {
        var path = G.NewDataPath();
        Isolated.Run(() =>
        {
            G.Start();
            Assert.Equal("MainMenu", G.Scene);
            Assert.Equal("Tap a line to burn it", G.Text("FirstTutorialText"));
            Assert.Contains("Classic", Object.FindObjectOfType<Background>().name);
            Assert.Contains("Classic", ParticleController.Instance.name);
            Assert.Equal(GameThemeManager.Theme.mainMenuButtonColor, G.Find<Image>("RewardButton").color);
            TornevelData.FirstOpen = false;
            G.Save();
        }, path);
        Isolated.Run(() =>
        {
            G.Start();
            Assert.Null(G.Find("FirstTutorial"));
            Assert.NotNull(G.Find("PlayShape"));
        }, path);
    }

    [Fact]
    public void Job02_BurningThePlayShapeOpensLevelOneFirstThenThePackMenu()
    {
        var path = G.NewDataPath();
        Isolated.Run(() =>
        {
            G.Start();
            G.Tap(-0.5f, -1);
            G.WaitFor(() => G.Scene == "Game" && !CustomSceneManager.TransitionFlag, 8, "the Game scene");
            Assert.Equal(TornevelData.PackIdJourney, CustomSceneManager.CurrentPack);
            Assert.Equal(1, CustomSceneManager.CurrentLevel);
            Assert.Equal("1", G.Text("LevelNo"));
            // FirstOpen reaches the disk with the game's next save: here, the finished level.
            G.TapHint(0);
            G.WaitFor(() => G.Exists("ContinueButton"), 6, "the transition screen");
        }, path);
        Isolated.Run(() =>
        {
            G.Start();
            Assert.False(TornevelData.FirstOpen);
            G.Tap(-0.5f, -1);
            G.WaitFor(() => G.Scene == "PackMenu", 8, "the PackMenu scene");
        }, path);
    }

    [Fact]
    public void Job03_ATapBurnsTheLevelWhichCompletesUnlocksAndMovesOn()
    {
        Isolated.Run(() =>
        {
            G.Start("Game", 1);
            FireManager.EventFireNumberChange.Register(n => fireSignal = n);
            var shape = G.Shapes().Single();
            float length = shape.GetLength();

            G.Tap(0, 3);
            Assert.Equal(1, G.Fires);
            G.Tap(0, -0.8f);
            Assert.Equal(0, fireSignal);
            G.Wait(0.3f);
            Assert.True(shape.GetLength() < length - 1);
            G.Tap(0, -0.8f);
            Assert.Equal(-1, fireSignal);

            G.WaitFor(() => Explosion.NumberOfExplotion > 0, 3, "the explosion");
            Assert.True(shape == null);
            G.WaitFor(() => G.Exists("LevelCompleteText"), 2, "the level complete message");
            G.WaitFor(() => G.Exists("ContinueButton"), 6, "the transition screen");
            Assert.True(G.Exists("AllShapesBurnedText"));
            Assert.Equal(2, TornevelData.LastUnlockedLevel(TornevelData.PackIdJourney));
            Assert.Contains("journey_pack_last_level", File.ReadAllText(DalDataManager.FilePath));

            G.Click("ContinueButton");
            G.WaitFor(() => !CustomSceneManager.TransitionFlag, 3, "the next level");
            Assert.Equal(2, CustomSceneManager.CurrentLevel);
            Assert.Equal(2, G.Shapes().Length);
            Assert.Equal("2", G.Text("LevelNo"));
        });
    }

    [Fact]
    public void Job04_TransitionScreenAnimatesTheChapterGivesItsGiftAndWaitsForContinue()
    {
        Isolated.Run(() =>
        {
            TornevelData.UnlockLevel(TornevelData.PackIdJourney, 10);
            G.Start("Game", 10);
            G.Do("drag 1.4 -2.2 -1.2 0.9 0.5");
            G.Tap(-1.2f, 2.7f);
            G.WaitFor(() => G.Exists("TransitionChapterTitle"), 10, "the transition screen");
            Assert.Equal("Sparks", G.Text("TransitionChapterTitle"));
            Assert.Equal("4/5", G.Text("TransitionChapterProgress"));
            Assert.Equal("10", G.Text("TransitionLevelNo"));

            // The chapter is complete: cascade, then the theme gift, unlocked and saved at once.
            G.WaitFor(() => G.Exists("ClaimButton"), 8, "the gift's claim button");
            Assert.Equal("11", G.Text("TransitionLevelNo"));
            Assert.Equal("5/5", G.Text("TransitionChapterProgress"));
            Assert.True(TornevelData.IsThemeUnlocked(1));
            Assert.Contains("unlocked_themes", File.ReadAllText(DalDataManager.FilePath));
            G.Click("ClaimButton");
            Assert.Equal(1, GameThemeManager.Theme.id);
            G.WaitFor(() => !G.Exists("ClaimButton"), 1, "the popup to close");

            G.Click("ShareButton");
            Assert.True(G.Logged("Share: I burned level 10! Can you?"));
            G.Click("ThemeButton");
            Assert.True(G.Exists("ThemeMenu(Clone)"));
            Assert.Equal("Game", G.Scene);
            G.Wait(1);
            Assert.True(CustomSceneManager.TransitionFlag);

            G.Click("ContinueButton");
            G.WaitFor(() => !CustomSceneManager.TransitionFlag, 3, "the level menu after the pack's last level");
            Assert.Equal("LevelMenu", G.Scene);
            Assert.False(G.Exists("LevelTransition(Clone)"));
        });
    }

    [Fact]
    public void Job05_LevelMenuShowsChapterProgressAndOpensOnlyUnlockedLevels()
    {
        Isolated.Run(() =>
        {
            TornevelData.UnlockLevel(TornevelData.PackIdJourney, 7);
            G.Start("LevelMenu");
            G.Wait(0.1f);
            Assert.False(Object.FindObjectOfType<VerticalLayoutGroup>().enabled);
            Assert.Equal("5/5", G.Find<Chapter>("C0").progressTextMesh.text);
            Assert.Equal("1/5", G.Find<Chapter>("C1").progressTextMesh.text);
            Assert.Equal("Sparks", G.Find<Chapter>("C1").title.text);
            Assert.True(G.Find<LevelButton>("3").completedFilled.enabled);
            Assert.True(G.Find<LevelButton>("7").currentDashed.enabled);
            var locked = G.Find<LevelButton>("9");
            Assert.True(locked.unlockedStroked.enabled && !locked.levelNoText.enabled);

            G.Click("9");
            G.Wait(0.5f);
            Assert.False(CustomSceneManager.TransitionFlag);
            G.Click("7");
            G.WaitFor(() => G.Scene == "Game" && !CustomSceneManager.TransitionFlag, 3, "the Game scene");
            Assert.Equal(7, CustomSceneManager.CurrentLevel);
            // Every button went back to the pool before the menu was destroyed.
            Assert.Equal(0, G.Count<LevelButton>());
            Assert.Equal(700, LevelButtonPool.Instance.transform.childCount);

            G.Do("scene LevelMenu");
            G.Do("key Escape");
            G.WaitFor(() => G.Scene == "PackMenu", 3, "the PackMenu scene");
        });
    }

    [Fact]
    public void Job06_HandlesMoveWithinTheLevelTurnTheShapeAndGoAwayOnFire()
    {
        Isolated.Run(() =>
        {
            G.Start("Game", 5);
            var handle = Object.FindObjectOfType<ShapeTransformController>();
            var moved = handle.shapeTransform;
            G.Do("drag 1.2 -1.5 4 -7 0.5");
            Assert.Equal(2.75f, handle.transform.position.x, 2);
            Assert.Equal(-4.889f, handle.transform.position.y, 2);
            Assert.Equal((Vector2)handle.transform.position, (Vector2)moved.position);

            G.Tap(-1, 2);
            Assert.True(handle == null);

            G.Do("scene Game journey_pack 6");
            var turned = Object.FindObjectOfType<ShapeTransformController>().shapeTransform;
            G.Do("drag 1.6 -2.6 1.6 -2.6 1");
            Assert.InRange(turned.rotation.eulerAngles.z, 325f, 335f);
        });
    }

    [Fact]
    public void Job07_AHintIsSpentShownAgainForFreeAndUsedByTheTap()
    {
        Isolated.Run(() =>
        {
            TornevelData.NumberOfHints = 1;
            G.Start("Game", 1);
            Assert.Equal("1", G.Text("HintCount"));
            var hint = Object.FindObjectOfType<Hint>();
            Assert.False(hint.hintBorder.activeSelf);

            G.Click("HintButton");
            G.Click("UseHintButton");
            G.WaitFor(() => hint.hintBorder.activeSelf, 1, "the hint");
            Assert.Equal(0, TornevelData.NumberOfHints);
            Assert.True(TornevelData.IsHintUnlocked(TornevelData.PackIdJourney, 1));
            Assert.Contains("journey_pack_hint", File.ReadAllText(DalDataManager.FilePath));

            // Replayed, the unlocked hint shows at once; tapped, it is used.
            G.Do("scene Game journey_pack 1");
            hint = Object.FindObjectOfType<Hint>();
            G.Wait(0.05f);
            Assert.True(hint.Active && hint.hintCenter.activeSelf);
            G.TapHint(0);
            Assert.False(hint.Active);
            Assert.False(hint.hintBorder.activeSelf);
        });
    }

    [Fact]
    public void Job08_DailyRewardCreditsTheDaysDiamondsAndDoublesThemByAd()
    {
        Isolated.Run(() =>
        {
            G.Start();
            Assert.Equal("Daily Reward", G.Find<DailyReward>("DailyRewardCanvas").dailyRewardText.text);
            G.Click("RewardButton");
            G.Wait(0.6f);
            var gift = G.Find<ShapeBehaviour>("GiftShape1");
            Assert.Equal(Vector3.zero, gift.transform.position);
            G.Tap(-0.4f, 0.4f);
            Assert.Equal(0, TornevelData.DailyRewardLastDay);
            Assert.Equal(1, TornevelData.DailyRewardCounter);

            G.WaitFor(() => G.Exists("DoubleRewardButton"), 8, "the double reward offer");
            Assert.Equal(10, TornevelData.NumberOfDiamonds);
            G.Click("DoubleRewardButton");
            G.Click("GiveRewardButton");
            G.WaitFor(() => G.Text("DailyRewardText") == "See you tomorrow!", 8, "see you tomorrow");
            Assert.Equal(20, TornevelData.NumberOfDiamonds);
            Assert.Contains("daily_reward_counter", File.ReadAllText(DalDataManager.FilePath));

            // Tomorrow's gift is out, but can't be lit today.
            var next = G.Find<ShapeBehaviour>("GiftShape2");
            Assert.True(next.nonFlammable);
            G.Tap(0, 0.8f);
            G.Wait(0.5f);
            Assert.Equal(1, TornevelData.DailyRewardCounter);
            Assert.Equal(20, TornevelData.NumberOfDiamonds);
        });
    }

    [Fact]
    public void Job09_DiamondStoreShowsPricesAndGrantsOnlyPaidPurchases()
    {
        Isolated.Run(() =>
        {
            G.Start();
            Assert.Equal("0", G.Text("DiamondCount"));
            G.Click("SettingsButton");
            G.Click("RestorePurchasesButton");
            Assert.True(G.Logged("RestorePurchases FAIL. Not supported on this platform"));
            G.Click("SupportButton");
            Assert.StartsWith("https://", Application.lastOpenedUrl);
            G.Click("CloseSettingsButton");

            G.Click("DiamondButton");
            Assert.Equal("$1.99", G.Text("BuyDiamonds100Price"));
            Assert.Equal("300", G.Text("BuyDiamonds300Number"));
            Assert.True(EventSystem.SimulateClick(G.Find<Button>("BuyDiamonds100Button")));
            Assert.Equal(1, G.Count<LoadingPopup>());
            G.Wait(0.1f);
            Assert.Equal(0, G.Count<LoadingPopup>());
            Assert.Equal(0, TornevelData.NumberOfDiamonds);

            StandardPurchasingModule.TestPays();
            G.Click("BuyDiamonds300Button");
            G.Wait(0.1f);
            Assert.Equal(300, TornevelData.NumberOfDiamonds);
            Assert.Equal("300", G.Text("DiamondCount"));
            Assert.Contains("number_of_diamonds", File.ReadAllText(DalDataManager.FilePath));
        });
    }

    [Fact]
    public void Job10_TheSavedThemeIsUsedAtStartAndThePreviewMovesToTheNext()
    {
        var path = G.NewDataPath();
        Isolated.Run(() =>
        {
            G.Start("BackgroundPreview");
            Assert.Equal(0, GameThemeManager.Theme.id);
            G.Tap(0, 0);
            Assert.Equal(1, TornevelData.ThemeId);
            Assert.True(G.Logged("Game Theme changed to: Ember"));
            Assert.Contains("Ember", Object.FindObjectOfType<Background>().name);
            G.Save();
        }, path);
        Isolated.Run(() =>
        {
            G.Start("Game", 1);
            var theme = GameThemeManager.Theme;
            Assert.Equal("Ember", theme.themeName);
            Assert.Contains("Ember", ParticleController.Instance.name);
            var icon = G.Find<Image>("ChapterLevelIcon0");
            var line = G.Find<MeshRenderer>("LineType 0");
            Assert.Equal(theme.levelMenuLevelButtonColor, icon.color);
            Assert.Equal(theme.normalLineColor, line.material.color);

            GameThemeManager.SetTheme(0);
            G.Wait(0.05f);
            Assert.Equal(GameThemeManager.Theme.levelMenuLevelButtonColor, icon.color);
            Assert.NotEqual(theme.levelMenuLevelButtonColor, icon.color);
            Assert.Equal(GameThemeManager.Theme.normalLineColor, line.material.color);
            Assert.Contains("Classic", ParticleController.Instance.name);
            Assert.Equal(1, G.Count<ParticleController>());
        }, path);
    }

    [Fact]
    public void Job11_TextsComeFromTheCsvInTheSavedLanguage()
    {
        var path = G.NewDataPath();
        Isolated.Run(() =>
        {
            G.Start();
            Assert.Equal("en", TornevelData.LanguageCode);
            Assert.Equal("Tap a line to burn it", G.Text("FirstTutorialText"));
            TornevelData.LanguageCode = Localizer.Turkish;
            G.Save();
        }, path);
        Isolated.Run(() =>
        {
            G.Start();
            Assert.Equal("Yakmak için bir çizgiye dokun", G.Text("FirstTutorialText"));
            var go = new GameObject("Localized");
            var localizer = go.AddComponent<TextMeshUILocalizer>();
            localizer.textId = "HINTS";
            localizer.parameters = new[] { "3" };
            G.Wait(0.05f);
            Assert.Equal("3 İpucu", go.GetComponent<TMPro.TextMeshProUGUI>().text);
        }, path);
    }

    [Fact]
    public void Job12_ProgressHintsDiamondsAndSettingsAreReadBackOnTheNextStart()
    {
        var path = G.NewDataPath();
        Isolated.Run(() =>
        {
            G.Start();
            TornevelData.UnlockLevel(TornevelData.PackIdJourney, 3);
            TornevelData.NumberOfHints = 4;
            TornevelData.NumberOfDiamonds = 50;
            TornevelData.SoundOn = false;
            G.Save();
        }, path);
        Isolated.Run(() =>
        {
            G.Start();
            Assert.Equal("50", G.Text("DiamondCount"));
            G.Do("scene Game journey_pack 1");
            Assert.Equal("4", G.Text("HintCount"));
            Assert.Equal("2/5", G.Text("ChapterProgress"));
            G.Tap(0, -0.8f);
            // Sound is off: no explosion sound effect is made.
            Assert.Equal(0, G.Count<ExplotionSoundEffect>());

            DalDataManager.Reset();
            Assert.False(File.Exists(DalDataManager.FilePath));
            Assert.True(TornevelData.SoundOn);
            Assert.Equal(0, TornevelData.NumberOfHints);
        }, path);
    }

    [Fact]
    public void Job13_AdsFollowTheCadenceAndTheFakeAdsAnswer()
    {
        Isolated.Run(() =>
        {
            G.Start("Game", 5);
            G.Tap(-1, 2);
            G.WaitFor(() => G.Exists("FakeInter(Clone)"), 8, "the interstitial");
            Assert.True(G.Logged("GameAnalytics design: Interstitial"));
            Assert.True(G.Exists("FakeBanner(Clone)"));
            G.Click("CloseInterButton");
            Assert.False(G.Exists("FakeInter(Clone)"));
            G.WaitFor(() => !CustomSceneManager.TransitionFlag && G.Shapes().Length == 2, 3, "the replay");

            var ads = MaxSDKManager.Instance;
            ads.ShowRewarded(watched => rewarded = watched ? 1 : 2);
            Assert.False(ads.IsRewardedReady());
            G.Click("CloseRewardedButton");
            Assert.Equal(2, rewarded);
            ads.ShowRewarded(watched => rewarded = watched ? 1 : 2);
            G.Click("GiveRewardButton");
            Assert.Equal(1, rewarded);

            // The second game over is not the fourth eligible call: no interstitial.
            G.Tap(-1, 2);
            G.WaitFor(() => CustomSceneManager.TransitionFlag, 8, "the game over");
            G.Wait(1);
            Assert.False(G.Exists("FakeInter(Clone)"));
        });
    }

    [Fact]
    public void Job14_AnalyticsEventsGoOutOnceReadyAndFunnelStepsOnlyAfterFirstOpen()
    {
        Isolated.Run(() =>
        {
            TornevelData.FirstOpen = false;
            G.Register();
            G.WaitForFirebase();
            HostSetup.Start("Game");
            Assert.True(G.Logged("Firebase event: EventLevelStart ParameterLevelName=journey_pack, ParameterLevel=1"));
            Assert.True(G.Logged("GameAnalytics progression: Start 1"));
            Assert.False(G.Logged("Funnel"));

            FirebaseSDKManager.FirstOpen();
            G.TapHint(0);
            Assert.True(G.Logged("Funnel BurnTap1"));
            G.WaitFor(() => G.Logged("GameAnalytics progression: Complete journey_pack 1"), 5, "the complete event");
            Assert.True(G.Logged("Firebase event: EventLevelDesign ParameterLevelAction=Level_PlayTime"));

            var price = new ProductMetadata("$2.99", "", "", "USD", 2.99m);
            AnalyticsWrapper.SendPurchaseEvent("diamonds_300", "Test", price);
            AdjustSDKManager.SendAdjustPurchaseEvent("diamonds_300", price);
            Assert.True(G.Logged("GameAnalytics business: USD 299 DiamondPack diamonds_300 Test"));
            Assert.True(G.Logged("GameAnalytics resource: Source Diamond 300 DiamondPack diamonds_300"));
            Assert.True(G.Logged("Adjust event: purchase 2.99 USD product_id=diamonds_300"));
        });
    }

    [Fact]
    public void Job15_SixTapsOpenTheConsoleWhichRefusesAWrongPassword()
    {
        Isolated.Run(() =>
        {
            G.Start();
            foreach (var x in new[] { -1, 1, -1, -1, 1, 1 })
                G.Tap(x, 2);
            var console = Object.FindObjectOfType<DevWindow>();
            Assert.NotNull(console);
            G.Do("type CommandField letmein");
            G.Click("SendButton");
            Assert.Equal("Wrong Password\n", G.Text("DevOutput"));

            G.SetField(console, "login", true);
            G.Do("type CommandField HINT 3");
            G.Click("SendButton");
            Assert.Equal(3, TornevelData.NumberOfHints);
            Assert.EndsWith("3 hints added\n", G.Text("DevOutput"));
            G.Click("CloseDevButton");
            Assert.Null(G.Find("DevWindow(Clone)"));
        });
    }

    [Fact]
    public void Job16_TheSolverPlaysALevelByItsHints()
    {
        Isolated.Run(() =>
        {
            G.Start("Game", 9);
            Assert.StartsWith("solver started", Commands.Run("solve"));
            G.WaitFor(() => G.Logged("Level: 9 Passed"), 20, "the solver");
            Assert.False(G.Logged("failed"));
        });
    }

    [Fact]
    public void Job17_LibraryPiecesDrawBurnTweenAnimateAndPutABurntShapeBack()
    {
        Isolated.Run(() =>
        {
            G.Start("PackMenu");
            var particles = Object.Instantiate(GameThemeManager.Theme.particleControllerPrefab).GetComponent<ParticleController>();
            var shapeObject = ShapeGeneration.CreateShapeObject(Vector2.zero, ShapeGeneration.CreateCircle(3));
            var shape = shapeObject.GetComponent<ShapeBehaviour>().shape;
            shapeObject.AddComponent<ShapeTest>();
            G.Wait(0.05f);
            Assert.Equal(3 * 8, G.Find<MeshFilter>("LineType 0").mesh.vertexCount);

            ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default).GetClosestLine(Vector2.up).StartFire();
            G.Wait(0.1f);
            Assert.True(particles.burningParticleSystem.particleCount > 0);
            G.WaitFor(() => shapeObject.GetComponent<ShapeBehaviour>() == null, 5, "the burnt shape");
            Assert.Equal(1, G.Count<Explosion>());
            G.Wait(0.7f);
            Assert.Same(shape, shapeObject.GetComponent<ShapeBehaviour>().shape);

            var tweened = new GameObject("Tweened").transform;
            particles.StartCoroutine(DalTween.Scale(tweened, 0.5f, 0, 2, 1, () => tweenDone = true));
            G.Wait(0.25f);
            Assert.Equal(2f, tweened.localScale.x, 1);
            G.Wait(0.3f);
            Assert.Equal(Vector3.one, tweened.localScale);
            Assert.True(tweenDone);

            var sprites = new[] { Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero), Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero) };
            var animated = new GameObject("Animated");
            animated.AddComponent<DalSpriteAnimation>().sprites = sprites;
            G.Wait(0.15f);
            Assert.Same(sprites[1], animated.GetComponent<SpriteRenderer>().sprite);
            G.Wait(0.1f);
            Assert.Same(sprites[0], animated.GetComponent<SpriteRenderer>().sprite);
        });
    }
}
