/*
 * Each scene name is registered with a builder delegate that makes the scene's objects through
 * Builder, adds the game components and fills their fields with objects it just made or with
 * Prefabs and Assets entries. Most menu and game scenes start from SlidingCanvas, while the other
 * scenes build only the camera and whatever else they need. Inside a builder, order matters
 * wherever a field or parent refers to an object made earlier, such as the day arrays that hang
 * their children on dayImages[i].
 */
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
        // These names are the ones transitions load, for example Level.Complete moving to "Game",
        // or to "LevelMenu" after a pack's last level, so renaming one here breaks those calls.
        SceneManager.Register("MainMenu", MainMenu);
        // PackMenu gets only a camera and an event system, with no canvas or components.
        SceneManager.Register("PackMenu", () =>
        {
            Builder.Camera();
            Builder.Events();
        });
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
        // The three nodes at (-0.5,-0.6), (0.6,0) and (-0.5,0.6) make a triangle pointing right
        // along +x.
        var s = new Shape();
        var a = s.AddNode(new Vector2(-0.5f, -0.6f));
        var b = s.AddNode(new Vector2(0.6f, 0));
        var c = s.AddNode(new Vector2(-0.5f, 0.6f));
        // The three edges a-b, b-c and c-a close the loop; with one dropped the shape is an open
        // path.
        s.AddEdge(a, b);
        s.AddEdge(b, c);
        s.AddEdge(c, a);
        return s;
    }

    /// <summary>
    /// How the menu and game scenes start: the camera, the event system and a canvas that slides
    /// with the transitions.
    /// </summary>
    static Canvas SlidingCanvas(string name)
    {
        Builder.Camera();
        Builder.Events();
        var canvas = Builder.Canvas(name);
        // The SlideCanvas component goes on the canvas object itself, so the whole canvas moves
        // with it.
        canvas.gameObject.Add<SlideCanvas>();
        return canvas;
    }

    static void MainMenu()
    {
        var ct = SlidingCanvas("MainMenuCanvas").transform;
        // The title's rectTransform is handed to DailyReward later, so the title has to exist
        // before that block.
        var title = Builder.Text("Title", ct, "Burn", null, 0, 600);

        var play = Builder.ShapeObject("PlayShape", PlayShape(), new Vector2(0, -1));
        // This scene has two fire managers: one for the default group, and one for the DailyReward
        // group with a single fire, which the gift shapes made at the end of this method belong
        // to.
        Builder.NewObject("FireManager").Add<FireManager>().groupId = ShapeGroup.Id.Default;
        var giftFires = Builder.NewObject("DailyRewardFireManager").Add<FireManager>();
        giftFires.groupId = ShapeGroup.Id.DailyReward;
        giftFires.numberOfFires = 1;

        var menu = Builder.NewObject("MainMenu").Add<MainMenu>();
        menu.firstTutorial = Builder.Element("FirstTutorial", ct, 0, -300);
        Builder.Text("FirstTutorialText", menu.firstTutorial.transform, "", "TAP_TO_BURN");
        Builder.NewObject("Finger", menu.firstTutorial.transform).Add<SpriteRenderer>().sprite = Builder.Art;

        // The settings panel opens and closes through the buttons' persistent calls.
        var buttons = Builder.Element("MenuButtons", ct, 0, -800, 1080, 200);
        var panel = Builder.Element("SettingsPanel", ct, 0, 0, 800, 800);
        Builder.Button("SettingsButton", buttons.transform).onClick.AddPersistentListener(panel, "SetActive", "true");
        var settings = panel.Add<SettingsMenu>();
        settings.supportButton = Builder.Button("SupportButton", panel.transform, "SUPPORT", 0, 100);
        settings.restorePurchasesButton = Builder.Button("RestorePurchasesButton", panel.transform, "RESTORE_PURCHASES", 0, -100);
        Builder.CloseButton("CloseSettingsButton", panel);
        // The panel is hidden only after its SettingsMenu and child buttons are in place.
        panel.SetActive(false);

        var diamondButton = Builder.Button("DiamondButton", ct, null, 400, 850);
        var dmb = diamondButton.gameObject.Add<DiamondMenuButton>();
        // The button's own DiamondMenuButton component is pointed back at that same button.
        dmb.diamondMenuButton = diamondButton;
        dmb.diamondCountText = Builder.Text("DiamondCount", diamondButton.transform);
        dmb.diamondMenuPrefab = Prefabs.DiamondMenu;
        // The icon's rectTransform is later passed to DailyReward as
        // diamondButtonDiamondImageTransform.
        var diamondIcon = Builder.Image("DiamondIcon", diamondButton.transform, -100, 0, 60, 60);

        // This canvas comes from Builder.Canvas rather than SlidingCanvas, so it gets no
        // SlideCanvas.
        var rewardCanvas = Builder.Canvas("DailyRewardCanvas");
        var rt = rewardCanvas.transform;
        var dr = rewardCanvas.gameObject.Add<DailyReward>();
        dr.doubleRewardPopupPrefab = Prefabs.DoubleRewardPopup;
        dr.diamondImagePrefab = Prefabs.DiamondImage;
        // The reward button and the back arrow below share the position (-400, 850); the back
        // arrow starts with its image disabled and its object inactive.
        dr.dailyRewardButton = Builder.Button("RewardButton", rt, null, -400, 850);
        dr.dailyRewardButtonImage = dr.dailyRewardButton.GetComponent<Image>();
        dr.titleRectTransform = title.rectTransform;
        dr.buttonRectTransform = buttons.GetRectTransform();
        dr.playShapeTransform = play.transform;
        dr.diamondButtonDiamondImageTransform = diamondIcon.rectTransform;
        dr.dailyRewardText = Builder.Text("DailyRewardText", rt, "", null, 0, 700);
        dr.dayContainer = Builder.Element("Days", rt, 0, -500, 1000, 150).GetRectTransform();
        // With a zero scale the day row is not visible until something raises its scale.
        dr.dayContainer.localScale = Vector3.zero;
        // Seven images spaced 140 apart: i = 0 gives x = -420 and i = 6 gives x = 420, so the row
        // is centred on 0.
        dr.dayImages = Builder.Many(7, i => Builder.Image("Day" + (i + 1), dr.dayContainer, i * 140 - 420, 0));
        // The fill, text, diamond count and icon arrays are parented on dayImages[i], so dayImages
        // must be built first, and index i in every array refers to the same day.
        dr.dayFilledImages = Builder.Many(7, i => Builder.Image("Day" + (i + 1) + "Fill", dr.dayImages[i].transform));
        // Each day's text shows i + 1, so "1" through "7".
        dr.dayTexts = Builder.Many(7, i => Builder.Text("Day" + (i + 1) + "Text", dr.dayImages[i].transform, "" + (i + 1)));
        dr.numberOfDiamondTexts = Builder.Many(7, i => Builder.Text("Day" + (i + 1) + "Diamonds", dr.dayImages[i].transform));
        dr.dayDiamondImages = Builder.Many(7, i => Builder.Image("Day" + (i + 1) + "DiamondIcon", dr.dayImages[i].transform));
        dr.backArrowButton = Builder.Button("BackArrowButton", rt, null, -400, 850);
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
        // gifts[i] pairs one shape with each of the seven days; every gift starts at (0, -7) in
        // the DailyReward group and inactive.
        dr.giftShapeTransforms = Builder.Many(7, i =>
        {
            var gift = Builder.ShapeObject("GiftShape" + (i + 1), gifts[i], new Vector2(0, -7), ShapeGroup.Id.DailyReward, 0.8f);
            gift.gameObject.SetActive(false);
            return gift.transform;
        });
    }

    static void LevelMenu()
    {
        var ct = SlidingCanvas("LevelMenuCanvas").transform;
        var menu = Builder.NewObject("LevelMenu").Add<LevelMenu>();
        menu.chapterPrefab = Prefabs.Chapter;
        // The viewport is 1600 high and its content 1800, leaving 200 to scroll before the layout
        // resizes anything.
        var view = Builder.Element("ScrollView", ct, 0, 0, 1080, 1600);
        menu.scrollRect = view.Add<ScrollRect>();
        menu.chapterContainer = Builder.Element("Content", view.transform, 0, 0, 1080, 1800).GetRectTransform();
        // The vertical layout stacks the chapters, and the ContentSizeFitter lets the content grow
        // with them.
        menu.chapterContainer.gameObject.Add<VerticalLayoutGroup>();
        menu.chapterContainer.gameObject.Add<ContentSizeFitter>();
        // The content is assigned only after it exists, because ScrollRect moves this
        // RectTransform.
        menu.scrollRect.content = menu.chapterContainer;
        menu.scrollbar = Builder.Image("Scrollbar", ct, 520, 0, 20, 1600).gameObject.Add<Scrollbar>();
        menu.mainMenuButton = Builder.Button("BackButton", ct, null, -400, 850);
        var sound = Builder.NewObject("LevelButtonSound").Add<LevelButtonSoundEffect>();
        // The AudioSource is created on the sound object's own GameObject.
        sound.audioSource = Builder.Audio(sound.gameObject);
        sound.clickClip = Builder.Clip("click");
        Builder.NewObject("LevelMenuUIOptimizer").Add<LevelMenuUIOptimizer>();
    }

    static void Game()
    {
        var canvas = SlidingCanvas("GameUI");
        // GameUI goes on the same canvas object that SlidingCanvas gave its SlideCanvas.
        canvas.gameObject.Add<GameUI>();
        var ct = canvas.transform;
        var fm = Builder.NewObject("FireManager").Add<FireManager>();
        // Level.Awake overwrites this manager's numberOfFires with the level's own count, so no
        // count is set here.
        Builder.NewObject("Level").Add<Level>().fireManager = fm;

        var hints = Builder.NewObject("HintManager", ct).Add<HintManager>();
        hints.hintMenuPrefab = Prefabs.HintMenu;
        hints.showHintButton = Builder.Button("HintButton", ct, null, 400, 850);
        hints.hintNumberText = Builder.Text("HintCount", hints.showHintButton.transform);
        // The highlight is given the hint button's RectTransform.
        Builder.NewObject("HintHighlight", ct).Add<HintHighlight>().hintContainer = hints.showHintButton.GetComponent<RectTransform>();

        var levelNoUI = Builder.NewObject("LevelNoUI", ct).Add<LevelNoUI>();
        levelNoUI.levelText = Builder.Text("LevelNo", ct, "", null, 0, 850);
        levelNoUI.levelIcon = Builder.Image("LevelIcon", ct, -100, 850);
        levelNoUI.chapterList = Assets.JourneyChapters;

        var progress = Builder.Element("ChapterProgressPanel", ct, 0, 700, 1000, 200).Add<ChapterProgress>();
        var pt = progress.transform;
        progress.chapterIconImage = Builder.Image("ChapterIcon", pt, -400, 0);
        progress.chapterTitleText = Builder.TextMesh("ChapterTitle", pt, null, 0, 50);
        progress.chapterProgressText = Builder.TextMesh("ChapterProgress", pt, null, 0, -50);
        var icons = Builder.Element("ChapterLevelIcons", pt, 300, 0, 400, 200);
        progress.gridLayoutGroup = icons.Add<GridLayoutGroup>();
        // Ten icons at x = i*40 - 180, from -180 to 180, under an object that also holds a
        // GridLayoutGroup.
        progress.levelIcons = Builder.Many(10, i => Builder.Image("ChapterLevelIcon" + i, icons.transform, i * 40 - 180, 0, 30, 30));
        // The locked and completed sprites are both Builder.Art.
        progress.lockedLevelSprite = Builder.Art;
        progress.completedLevelSprite = Builder.Art;

        var burned = Builder.NewObject("AllShapesBurned", ct).Add<AllShapesBurned>();
        // The message field holds the text's GameObject, which then gets a TextRevealEffect.
        burned.message = Builder.Text("AllShapesBurnedText", ct, "", "ALL_SHAPES_BURNED", 0, 300).gameObject;
        burned.message.Add<TextRevealEffect>();
        Builder.NewObject("LevelCompleteMessage").Add<LevelCompleteMessage>().messagePrefab = Prefabs.LevelCompleteMessage;
        var fire = Builder.NewObject("FireSound").Add<FireSoundController>();
        fire.audioSource = Builder.Audio(fire.gameObject, "fire_loop");
        // The fire sound is set to loop.
        fire.audioSource.loop = true;
        Builder.NewObject("Helper").Add<Helper>().fingerTutorialPrefab = Prefabs.FingerTutorial;
    }

    static void BackgroundPreview()
    {
        Builder.Camera();
        Builder.NewObject("BackgroundPreview").Add<BackgroundPreview>();
        UnitySingleton<BackgroundParticles>.TouchInstance();
    }

    static void Challenge()
    {
        Builder.Camera();
        Builder.Events();
        var fm = Builder.NewObject("FireManager").Add<FireManager>();
        var challenge = Builder.NewObject("Challenge").Add<Challenge>();
        // Challenge reads the journey levels and uses this scene's own fire manager.
        challenge.levelList = Assets.JourneyLevels;
        challenge.fireManager = fm;
    }

    static void LevelShowcase()
    {
        var cam = Builder.Camera();
        // An orthographic size of 30 shows 60 world units of height.
        cam.orthographicSize = 30;
        var showcase = Builder.NewObject("LevelShowcase").Add<LevelShowcase>();
        showcase.levelNoPrefab = Prefabs.LevelNoLabel;
        showcase.levelList = Assets.JourneyLevels;
        // lastLevel is the journey pack's level count.
        showcase.lastLevel = Assets.JourneyLevels.NumberOfLevels;
        showcase.importantLevelsCSV = "1,4,0";
    }

    static void CinematicFadeIn()
    {
        var cam = Builder.Camera();
        var ct = Builder.Canvas("CinematicCanvas").transform;
        // The solving touches go through the default group's fire manager.
        Builder.NewObject("FireManager").Add<FireManager>().numberOfFires = 999;
        var cinematic = Builder.NewObject("CinematicFadeIn").Add<CinematicFadeIn>();
        cinematic.cam = cam;
        cinematic.levelList = Assets.CinematicLevels;
        // Two full-width images at y = 400 and y = -400 (400 - i*800).
        cinematic.fadeInImages = Builder.Many(2, i => Builder.Image("FadeInImage" + (i + 1), ct, 0, 400 - i * 800, 1080, 300));
        cinematic.quoteText = new[]
        {
            Builder.Text("Quote1", ct, "Every line burns in its own time.", null, 0, 300),
            Builder.Text("Quote2", ct, "One spark is enough.", null, 0, -300)
        };
        // Images and quotes start with alpha 0, fully transparent.
        foreach (var image in cinematic.fadeInImages)
            image.color = new Color(1, 1, 1, 0);
        foreach (var text in cinematic.quoteText)
            text.color = new Color(1, 1, 1, 0);
    }

    static void ScreenShotAutomatic()
    {
        Builder.Camera();
        // This scene has only a camera and ScreenShotAutomatic, which is given the journey level
        // list.
        Builder.NewObject("ScreenShotAutomatic").Add<ScreenShotAutomatic>().levelList = Assets.JourneyLevels;
    }
}
