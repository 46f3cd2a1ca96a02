using Pelnelin;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The scenes as the editor would hold them, built in code with the objects, components and fields
/// their scripts read.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("MainMenu", MainMenu);
        SceneManager.Register("PackMenu", () => { B.Cam(); B.Events(); });
        SceneManager.Register("LevelMenu", LevelMenu);
        SceneManager.Register("Game", Game);
        SceneManager.Register("BackgroundPreview", BackgroundPreview);
        SceneManager.Register("Challenge", Challenge);
        SceneManager.Register("LevelShowcase", LevelShowcase);
        SceneManager.Register("CinematicFadeIn", CinematicFadeIn);
        SceneManager.Register("ScreenShotAutomatic", ScreenShotAutomatic);
    }

    /// <summary>
    /// The play button is a triangle of lines; burning it presses Play.
    /// </summary>
    public static Shape PlayShape()
    {
        var s = new Shape();
        var a = s.AddNode(new Vector2(-0.5f, -0.6f));
        var b = s.AddNode(new Vector2(0.6f, 0));
        var c = s.AddNode(new Vector2(-0.5f, 0.6f));
        s.AddEdge(a, b);
        s.AddEdge(b, c);
        s.AddEdge(c, a);
        return s;
    }

    static void MainMenu()
    {
        B.Cam();
        B.Events();
        var canvas = B.Canvas("MainMenuCanvas");
        canvas.gameObject.Add<SlideCanvas>();
        var ct = canvas.transform;
        var title = B.Txt("Title", ct, "Burn", null, 0, 600);

        var play = B.ShapeObject("PlayShape", PlayShape(), new Vector2(0, -1));
        B.Go("FireManager").Add<FireManager>().groupId = ShapeGroup.Id.Default;
        var giftFires = B.Go("DailyRewardFireManager").Add<FireManager>();
        giftFires.groupId = ShapeGroup.Id.DailyReward;
        giftFires.numberOfFires = 1;

        var menu = B.Go("MainMenu").Add<MainMenu>();
        menu.firstTutorial = B.Ui("FirstTutorial", ct, 0, -300);
        B.Txt("FirstTutorialText", menu.firstTutorial.transform, "", "TAP_TO_BURN");
        B.Go("Finger", menu.firstTutorial.transform).Add<SpriteRenderer>().sprite = B.Art;

        // The settings panel opens and closes through the buttons' persistent calls.
        var buttons = B.Ui("MenuButtons", ct, 0, -800, 1080, 200);
        var panel = B.Ui("SettingsPanel", ct, 0, 0, 800, 800);
        B.Btn("SettingsButton", buttons.transform).onClick.AddPersistentListener(panel, "SetActive", "true");
        var settings = panel.Add<SettingsMenu>();
        settings.supportButton = B.Btn("SupportButton", panel.transform, "SUPPORT", 0, 100);
        settings.restorePurchasesButton = B.Btn("RestorePurchasesButton", panel.transform, "RESTORE_PURCHASES", 0, -100);
        B.CloseButton("CloseSettingsButton", panel);
        panel.SetActive(false);

        var diamondButton = B.Btn("DiamondButton", ct, null, 400, 850);
        var dmb = diamondButton.gameObject.Add<DiamondMenuButton>();
        dmb.diamondMenuButton = diamondButton;
        dmb.diamondCountText = B.Txt("DiamondCount", diamondButton.transform);
        dmb.diamondMenuPrefab = Prefabs.DiamondMenu;
        var diamondIcon = B.Img("DiamondIcon", diamondButton.transform, -100, 0, 60, 60);

        var rewardCanvas = B.Canvas("DailyRewardCanvas");
        var rt = rewardCanvas.transform;
        var dr = rewardCanvas.gameObject.Add<DailyReward>();
        dr.doubleRewardPopupPrefab = Prefabs.DoubleRewardPopup;
        dr.diamondImagePrefab = Prefabs.DiamondImage;
        dr.dailyRewardButton = B.Btn("RewardButton", rt, null, -400, 850);
        dr.dailyRewardButtonImage = dr.dailyRewardButton.GetComponent<Image>();
        dr.titleRectTransform = title.rectTransform;
        dr.buttonRectTransform = buttons.Rt();
        dr.playShapeTransform = play.transform;
        dr.diamondButtonDiamondImageTransform = diamondIcon.rectTransform;
        dr.dailyRewardText = B.Txt("DailyRewardText", rt, "", null, 0, 700);
        dr.dayContainer = B.Ui("Days", rt, 0, -500, 1000, 150).Rt();
        dr.dayContainer.localScale = Vector3.zero;
        var days = dr.dayContainer.transform;
        dr.dayImages = B.Many(7, i => B.Img("Day" + (i + 1), days, i * 140 - 420, 0));
        dr.dayFilledImages = B.Many(7, i => B.Img("Day" + (i + 1) + "Fill", dr.dayImages[i].transform));
        dr.dayTexts = B.Many(7, i => B.Txt("Day" + (i + 1) + "Text", dr.dayImages[i].transform, "" + (i + 1)));
        dr.numberOfDiamondTexts = B.Many(7, i => B.Txt("Day" + (i + 1) + "Diamonds", dr.dayImages[i].transform));
        dr.dayDiamondImages = B.Many(7, i => B.Img("Day" + (i + 1) + "DiamondIcon", dr.dayImages[i].transform));
        dr.backArrowButton = B.Btn("BackArrowButton", rt, null, -400, 850);
        dr.backArrowImage = dr.backArrowButton.GetComponent<Image>();
        dr.backArrowImage.enabled = false;
        dr.backArrowButton.gameObject.SetActive(false);

        // Today's gift waits below the screen and moves to the middle when the reward panel opens.
        var gifts = new[]
        {
            ShapeGeneration.CreateCircle(4), ShapeGeneration.CreateCircle(5), ShapeGeneration.CreateStar(0.5f, 5),
            ShapeGeneration.CreateRectangular(1.5f, 1.5f), ShapeGeneration.CreateCircle(6),
            ShapeGeneration.CreateStar(0.5f, 6), ShapeGeneration.CreateCircle(8)
        };
        dr.giftShapeTransforms = B.Many(7, i =>
        {
            var gift = B.ShapeObject("GiftShape" + (i + 1), gifts[i], new Vector2(0, -7), ShapeGroup.Id.DailyReward, 0.8f);
            gift.gameObject.SetActive(false);
            return gift.transform;
        });
    }

    static void LevelMenu()
    {
        B.Cam();
        B.Events();
        var canvas = B.Canvas("LevelMenuCanvas");
        canvas.gameObject.Add<SlideCanvas>();
        var ct = canvas.transform;
        var menu = B.Go("LevelMenu").Add<LevelMenu>();
        menu.chapterPrefab = Prefabs.Chapter;
        var view = B.Ui("ScrollView", ct, 0, 0, 1080, 1600);
        menu.scrollRect = view.Add<ScrollRect>();
        menu.chapterContainer = B.Ui("Content", view.transform, 0, 0, 1080, 1800).Rt();
        menu.chapterContainer.gameObject.Add<VerticalLayoutGroup>();
        menu.chapterContainer.gameObject.Add<ContentSizeFitter>();
        menu.scrollRect.content = menu.chapterContainer;
        menu.scrollbar = B.Img("Scrollbar", ct, 520, 0, 20, 1600).gameObject.Add<Scrollbar>();
        menu.mainMenuButton = B.Btn("BackButton", ct, null, -400, 850);
        var sound = B.Go("LevelButtonSound").Add<LevelButtonSoundEffect>();
        sound.audioSource = B.Audio(sound.gameObject);
        sound.clickClip = B.Clip("click");
        B.Go("LevelMenuUIOptimizer").Add<LevelMenuUIOptimizer>();
    }

    static void Game()
    {
        B.Cam();
        B.Events();
        var fm = B.Go("FireManager").Add<FireManager>();
        B.Go("Level").Add<Level>().fireManager = fm;

        var canvas = B.Canvas("GameUI");
        canvas.gameObject.Add<GameUI>();
        canvas.gameObject.Add<SlideCanvas>();
        var ct = canvas.transform;

        var hints = B.Go("HintManager", ct).Add<HintManager>();
        hints.hintMenuPrefab = Prefabs.HintMenu;
        hints.showHintButton = B.Btn("HintButton", ct, null, 400, 850);
        hints.hintNumberText = B.Txt("HintCount", hints.showHintButton.transform);
        B.Go("HintHighlight", ct).Add<HintHighlight>().hintContainer = hints.showHintButton.GetComponent<RectTransform>();

        var levelNo = B.Go("LevelNoUI", ct).Add<LevelNoUI>();
        levelNo.levelText = B.Txt("LevelNo", ct, "", null, 0, 850);
        levelNo.levelIcon = B.Img("LevelIcon", ct, -100, 850);
        levelNo.chapterList = Assets.JourneyChapters;

        var progress = B.Ui("ChapterProgressPanel", ct, 0, 700, 1000, 200).Add<ChapterProgress>();
        var pt = progress.transform;
        progress.chapterIconImage = B.Img("ChapterIcon", pt, -400, 0);
        progress.chapterTitleText = B.Tmp("ChapterTitle", pt, "", null, 0, 50);
        progress.chapterProgressText = B.Tmp("ChapterProgress", pt, "", null, 0, -50);
        var icons = B.Ui("ChapterLevelIcons", pt, 300, 0, 400, 200);
        progress.gridLayoutGroup = icons.Add<GridLayoutGroup>();
        progress.levelIcons = B.Many(10, i => B.Img("ChapterLevelIcon" + i, icons.transform, i * 40 - 180, 0, 30, 30));
        progress.lockedLevelSprite = B.Art;
        progress.completedLevelSprite = B.Art;

        var burned = B.Go("AllShapesBurned", ct).Add<AllShapesBurned>();
        burned.message = B.Txt("AllShapesBurnedText", ct, "", "ALL_SHAPES_BURNED", 0, 300).gameObject;
        burned.message.Add<TextRevealEffect>();
        B.Go("LevelCompleteMessage").Add<LevelCompleteMessage>().messagePrefab = Prefabs.LevelCompleteMessage;
        var fire = B.Go("FireSound").Add<FireSoundController>();
        fire.audioSource = B.Audio(fire.gameObject, "fire_loop");
        fire.audioSource.loop = true;
        B.Go("Helper").Add<Helper>().fingerTutorialPrefab = Prefabs.FingerTutorial;
    }

    static void BackgroundPreview()
    {
        B.Cam();
        B.Go("BackgroundPreview").Add<BackgroundPreview>();
        UnitySingleton<BackgroundParticles>.TouchInstance();
    }

    static void Challenge()
    {
        B.Cam();
        B.Events();
        var fm = B.Go("FireManager").Add<FireManager>();
        var challenge = B.Go("Challenge").Add<Challenge>();
        challenge.levelList = Assets.JourneyLevels;
        challenge.fireManager = fm;
    }

    static void LevelShowcase()
    {
        var cam = B.Cam();
        cam.orthographicSize = 30;
        var showcase = B.Go("LevelShowcase").Add<LevelShowcase>();
        showcase.levelNoPrefab = Prefabs.LevelNoLabel;
        showcase.levelList = Assets.JourneyLevels;
        showcase.lastLevel = Assets.JourneyLevels.NumberOfLevels;
        showcase.importantLevelsCSV = "1,4,0";
    }

    static void CinematicFadeIn()
    {
        var cam = B.Cam();
        var canvas = B.Canvas("CinematicCanvas");
        var ct = canvas.transform;
        // The solving touches go through the default group's fire manager.
        B.Go("FireManager").Add<FireManager>().numberOfFires = 999;
        var cinematic = B.Go("CinematicFadeIn").Add<CinematicFadeIn>();
        cinematic.cam = cam;
        cinematic.levelList = Assets.CinematicLevels;
        cinematic.fadeInImages = B.Many(2, i => B.Img("FadeInImage" + (i + 1), ct, 0, 400 - i * 800, 1080, 300));
        cinematic.quoteText = new[]
        {
            B.Txt("Quote1", ct, "Every line burns in its own time.", null, 0, 300),
            B.Txt("Quote2", ct, "One spark is enough.", null, 0, -300)
        };
        foreach (var image in cinematic.fadeInImages)
            image.color = new Color(1, 1, 1, 0);
        foreach (var text in cinematic.quoteText)
            text.color = new Color(1, 1, 1, 0);
    }

    static void ScreenShotAutomatic()
    {
        B.Cam();
        B.Go("ScreenShotAutomatic").Add<ScreenShotAutomatic>().levelList = Assets.JourneyLevels;
    }
}
