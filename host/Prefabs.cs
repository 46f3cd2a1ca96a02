/*
 * Builds the game's prefabs in code and makes each one reachable the way the game looks for it.
 * Prefabs given a path are registered for Resources.Load, and those given null are kept in static
 * fields for other builders to wire in. Register has to run before Assets.Register, which reads
 * FireCanSpread and HintTutorial and calls ParticleController and Background for every theme. The
 * order inside Register matters too, because later builders copy fields set earlier.
 * FingerTutorial comes before Tutorials, LevelButton before its pool, ThemeMenu and
 * ChapterGiftPopup before LevelTransition, and LevelTransition before CustomSceneManager.
 */
using System.Collections.Generic;
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs the editor would hold: the ones the code loads from Resources (registered under
/// their paths) and the ones held in fields.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// These prefabs have no Resources path and can be reached only through these fields. Anything
    /// that needs one must read its field after Register has set it.
    /// </summary>
    public static GameObject Chapter, LevelButton, LevelTransition, ChapterGiftPopup, HintMenu, DiamondMenu,
        DoubleRewardPopup, ThemeMenu, FingerTutorial, LevelCompleteMessage, DiamondImage, LevelNoLabel,
        FireCanSpread, HintTutorial;

    public static void Register()
    {
        // The AudioSource is added without a clip. The effect gets two separate blank clips from
        // Builder.Clip, one for each of its clip fields.
        Builder.Prefab("ExplotionSoundEffect", () =>
        {
            var go = Builder.NewObject("ExplotionSoundEffect");
            Builder.Audio(go);
            var effect = go.Add<ExplotionSoundEffect>();
            effect.explotionClip = Builder.Clip("explosion");
            effect.reversedExplotionClip = Builder.Clip("explosion_reversed");
            return go;
        });
        Builder.Prefab("SoundManager", () =>
        {
            var sm = Builder.NewObject("SoundManager").Add<SoundManager>();
            sm.transitionInClip = Builder.Clip("transition_in");
            sm.transitionOutClip = Builder.Clip("transition_out");
            sm.burnShortClip = Builder.Clip("burn_short");
            sm.successClip = Builder.Clip("success");
            return sm.gameObject;
        });
        // EaseInOut from (0, 0) to (1, 1) gives a curve that rises from 0 to 1 over time 0 to 1
        // and is flat at both ends.
        Builder.Prefab("Explosion", () =>
        {
            var e = Builder.NewObject("Explosion").Add<Explosion>();
            e.explosionCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            return e.gameObject;
        });
        // The canvas renders in world space, so the hint sits at a position in the level rather
        // than on the screen. Its two images take their colours from the theme's Hint and
        // HintCircle entries through ImageColorThemeListener.
        Builder.Prefab("Hint", () =>
        {
            var canvas = Builder.Canvas("Hint");
            canvas.renderMode = RenderMode.WorldSpace;
            var hint = canvas.gameObject.Add<Hint>();
            hint.hintBorder = ThemedImage("HintBorder", canvas.transform, ImageColorThemeListener.ThemeColor.Hint);
            hint.hintCenter = ThemedImage("HintCenter", canvas.transform, ImageColorThemeListener.ThemeColor.HintCircle);
            return canvas.gameObject;
        });
        Builder.Prefab("ShapeTransformController", () =>
        {
            var go = Builder.NewObject("ShapeTransformController");
            var c = go.Add<ShapeTransformController>();
            c.touchSpriteRenderer = Builder.NewObject("Touch", go.transform).Add<SpriteRenderer>();
            // All three icon sprites are the same blank Art.
            c.iconSprites = Builder.Many(3, i => Builder.Art);
            var h = go.Add<ShapeTransformControllerHint>();
            h.hintObject = Builder.NewObject("HandleHint", go.transform);
            h.hintArrowContainer = Builder.NewObject("ArrowContainer", h.hintObject.transform).transform;
            h.hintArrow = Builder.NewObject("Arrow", h.hintArrowContainer).transform;
            h.hintArrow.gameObject.Add<SpriteRenderer>().sprite = Builder.Art;
            // The hint object and its arrow container start inactive, so a fresh copy shows no
            // handle hint until something activates them.
            h.hintArrowContainer.gameObject.SetActive(false);
            h.hintObject.SetActive(false);
            return go;
        });

        // The animation cycles two sprites, both blank Art. This prefab has to exist before
        // Tutorials runs, because Tutorials copies this field into HintTutorial.
        FingerTutorial = Builder.Prefab(null, () =>
        {
            var go = Builder.NewObject("FingerTutorial");
            go.Add<SpriteRenderer>().sprite = Builder.Art;
            go.Add<DalSpriteAnimation>().sprites = Builder.Many(2, i => Builder.Art);
            return go;
        });
        DiamondImage = Builder.Prefab(null, () => Builder.Image("Diamond", null).gameObject);
        // The label text gets no text id, so no localizer is attached to it, unlike the
        // LevelCompleteMessage text below.
        LevelNoLabel = Builder.Prefab(null, () =>
        {
            var canvas = Builder.Canvas("LevelNoLabel");
            canvas.renderMode = RenderMode.WorldSpace;
            Builder.Text("ShowcaseLevelNo", canvas.transform);
            return canvas.gameObject;
        });
        LevelCompleteMessage = Builder.Prefab(null, () =>
        {
            var canvas = Builder.Canvas("LevelCompleteMessage");
            Builder.Text("LevelCompleteText", canvas.transform, "", "LEVEL_COMPLETE");
            return canvas.gameObject;
        });
        // The message carries a TextLocalizer for FIRE_CAN_SPREAD and a TextRevealEffect. Assets
        // attaches this prefab to journey level 2.
        FireCanSpread = Builder.Prefab(null, () =>
        {
            var canvas = Builder.Canvas("FireCanSpread");
            var fcs = canvas.gameObject.Add<FireCanSpread>();
            fcs.message = Builder.Text("FireCanSpreadText", canvas.transform, "", "FIRE_CAN_SPREAD").gameObject;
            fcs.message.Add<TextRevealEffect>();
            return canvas.gameObject;
        });

        // The order matters because Transition reads ThemeMenu, which Menus sets, and Tutorials
        // reads FingerTutorial, which is set above.
        Ads();
        Store();
        Menus();
        Transition();
        Tutorials();
    }

    /// <summary>
    /// Images here are 1 by 1 rather than Builder.Image's default 100 by 100. That size suits the
    /// world-space hint canvas, where units are world units.
    /// </summary>
    static GameObject ThemedImage(string name, Transform parent, ImageColorThemeListener.ThemeColor color)
    {
        var image = Builder.Image(name, parent, 0, 0, 1, 1);
        image.gameObject.Add<ImageColorThemeListener>().themeColor = color;
        return image.gameObject;
    }

    /// <summary>
    /// The particle controller of a theme: burning, generator and explosion systems in its colour.
    /// </summary>
    public static GameObject ParticleController(string theme, Color color)
    {
        // Every theme gets its own copy, named after the theme. Burning and generator particles
        // spread over a 90 degree arc and explosions over a full 360.
        return Builder.Prefab(null, () =>
        {
            var go = Builder.NewObject("ParticleController " + theme);
            var pc = go.Add<ParticleController>();
            pc.burningParticleSystem = Particles("Burning", go.transform, color, 90);
            // Multiplying a Color by 0.8 scales alpha as well. An accent of (1, 0.55, 0.1, 1)
            // gives (0.8, 0.44, 0.08, 0.8), a darker and partly transparent generator colour.
            pc.generatorParticleSystem = Particles("Generator", go.transform, color * 0.8f, 90);
            pc.explotionParticleSystem = Particles("Explosion", go.transform, color, 360);
            return go;
        });
    }

    static ParticleSystem Particles(string name, Transform parent, Color color, float arc)
    {
        var ps = Builder.NewObject(name, parent).Add<ParticleSystem>();
        var main = ps.main;
        main.startColor = color;
        // Every system built here gets the same 5000-particle cap.
        main.maxParticles = 5000;
        var shape = ps.shape;
        shape.arc = arc;
        return ps;
    }

    public static GameObject Background(string theme, Color color)
    {
        return Builder.Prefab(null, () =>
        {
            // The MeshFilter and MeshRenderer are created together with the object. The renderer
            // is then given the same material the Background component holds, in the theme's
            // background colour.
            var go = Builder.NewObject("Background " + theme, null, typeof(MeshFilter), typeof(MeshRenderer));
            var bg = go.Add<Background>();
            bg.backgroundMaterial = new Material(Shader.Find("Background")) { color = color };
            go.GetComponent<MeshRenderer>().material = bg.backgroundMaterial;
            return go;
        });
    }

    static void Ads()
    {
        // Ad popups are registered by path. Each is a full-screen canvas with a label. The
        // interstitial and the rewarded ones get a close button, and the rewarded one also gets a
        // button that grants the reward.
        Builder.Prefab("FakeInter", () =>
        {
            var canvas = Builder.Canvas("FakeInter");
            Builder.Text("FakeInterText", canvas.transform, "Interstitial ad");
            canvas.gameObject.Add<DalFakeInter>().closeButton = Builder.Button("CloseInterButton", canvas.transform);
            return canvas.gameObject;
        });
        Builder.Prefab("FakeBanner", () =>
        {
            var canvas = Builder.Canvas("FakeBanner");
            Builder.Text("FakeBannerText", canvas.transform, "Banner ad");
            canvas.gameObject.Add<DalFakeBanner>();
            return canvas.gameObject;
        });
        Builder.Prefab("FakeRewarded", () =>
        {
            var canvas = Builder.Canvas("FakeRewarded");
            Builder.Text("FakeRewardedText", canvas.transform, "Rewarded ad");
            var ad = canvas.gameObject.Add<DalFakeRewarded>();
            ad.closeButton = Builder.Button("CloseRewardedButton", canvas.transform);
            ad.giveRewardButton = Builder.Button("GiveRewardButton", canvas.transform);
            return canvas.gameObject;
        });
    }

    static void Store()
    {
        Builder.Prefab("LoadingPopup", () =>
        {
            var canvas = Builder.Canvas("LoadingPopup");
            var lp = canvas.gameObject.Add<LoadingPopup>();
            // The loading background covers the whole 1080 by 1920 canvas. Only the circle's
            // RectTransform is kept, because that is the type of the field.
            lp.backgroundImage = Builder.Image("LoadingBackground", canvas.transform, 0, 0, 1080, 1920);
            lp.loadingCircle = Builder.Image("LoadingCircle", canvas.transform).rectTransform;
            return canvas.gameObject;
        });
        HintMenu = Builder.Prefab(null, () =>
        {
            var canvas = Builder.Canvas("HintMenu");
            var go = canvas.gameObject;
            go.Add<Popup>();
            var menu = go.Add<HintMenu>();
            menu.numberOfHintText = Builder.TextMesh("HintMenuCount", go.transform);
            menu.useHintButton = Builder.Button("UseHintButton", go.transform, "USE_HINT");
            // Adds one buy button per BuyHintButton.Type value, named by the value's number. The
            // first is BuyHint0Button, with BuyHint0Price and BuyHint0Hints under it. The price is
            // a Text and the hint count a TextMeshProUGUI.
            foreach (BuyHintButton.Type type in System.Enum.GetValues(typeof(BuyHintButton.Type)))
            {
                var buy = Builder.Button("BuyHint" + (int)type + "Button", go.transform).gameObject.Add<BuyHintButton>();
                buy.type = type;
                buy.priceTextMesh = Builder.Text("BuyHint" + (int)type + "Price", buy.transform);
                buy.hintsTextMesh = Builder.TextMesh("BuyHint" + (int)type + "Hints", buy.transform);
            }
            Builder.Button("RewardedHintButton", go.transform, "WATCH_AD").gameObject.Add<RewardedHintButton>();
            // The close button's persistent call deactivates this popup's own object.
            Builder.CloseButton("CloseHintMenuButton", go);
            return go;
        });
        DiamondMenu = Builder.Prefab(null, () =>
        {
            var canvas = Builder.Canvas("DiamondMenu");
            var go = canvas.gameObject;
            go.Add<Popup>();
            // Adds one buy button per BuyDiamondsButton.Type value, named by number in the same
            // way as the hint buttons. Both the price and the diamond count are plain Text here.
            foreach (BuyDiamondsButton.Type type in System.Enum.GetValues(typeof(BuyDiamondsButton.Type)))
            {
                var buy = Builder.Button("BuyDiamonds" + (int)type + "Button", go.transform).gameObject.Add<BuyDiamondsButton>();
                buy.type = type;
                buy.priceText = Builder.Text("BuyDiamonds" + (int)type + "Price", buy.transform);
                buy.diamondsNumberText = Builder.Text("BuyDiamonds" + (int)type + "Number", buy.transform);
            }
            Builder.CloseButton("CloseDiamondMenuButton", go);
            return go;
        });
        DoubleRewardPopup = Builder.Prefab(null, () =>
        {
            var canvas = Builder.Canvas("DoubleRewardPopup");
            canvas.gameObject.Add<DoubleRewardPopup>().doubleRewardButton = Builder.Button("DoubleRewardButton", canvas.transform, "DOUBLE_REWARD");
            return canvas.gameObject;
        });
    }

    static void Menus()
    {
        Builder.Prefab("DevWindow", () =>
        {
            var canvas = Builder.Canvas("DevWindow");
            var dev = canvas.gameObject.Add<DevWindow>();
            dev.sendButton = Builder.Button("SendButton", canvas.transform);
            dev.clearButton = Builder.Button("ClearButton", canvas.transform);
            dev.closeButton = Builder.Button("CloseDevButton", canvas.transform);
            // The command field is an InputField on an 800 by 100 image named CommandField, which
            // the type command can fill by that name.
            dev.commandField = Builder.Image("CommandField", canvas.transform, 0, 0, 800, 100).gameObject.Add<InputField>();
            dev.outputText = Builder.Text("DevOutput", canvas.transform);
            return canvas.gameObject;
        });
        ThemeMenu = Builder.Prefab(null, () =>
        {
            var canvas = Builder.Canvas("ThemeMenu");
            canvas.gameObject.Add<Popup>();
            Builder.TextMesh("ThemeMenuTitle", canvas.transform, "THEMES");
            Builder.CloseButton("CloseThemeMenuButton", canvas.gameObject);
            return canvas.gameObject;
        });
        // Every state graphic and the number text start inactive, so a fresh copy shows only the
        // bare button image until something activates them.
        LevelButton = Builder.Prefab(null, () =>
        {
            var button = Builder.Button("LevelButton", null);
            var lb = button.gameObject.Add<LevelButton>();
            lb.button = button;
            lb.unlockedStroked = Builder.Image("UnlockedStroked", button.transform);
            lb.currentDashed = Builder.Image("CurrentDashed", button.transform);
            lb.currentStroked = Builder.Image("CurrentStroked", button.transform);
            lb.completedFilled = Builder.Image("CompletedFilled", button.transform);
            lb.levelNoText = Builder.Text("LevelButtonNo", button.transform);
            foreach (var g in new Graphic[] { lb.unlockedStroked, lb.currentDashed, lb.currentStroked, lb.completedFilled, lb.levelNoText })
                g.gameObject.SetActive(false);
            return button.gameObject;
        });
        // The pool copies the LevelButton field when this builder runs, so LevelButton has to be
        // built first, as it is just above.
        Builder.Prefab("LevelButtonPool", () =>
        {
            var pool = Builder.NewObject("LevelButtonPool").Add<LevelButtonPool>();
            pool.levelButtonPrefab = LevelButton;
            return pool.gameObject;
        });
        Chapter = Builder.Prefab(null, () =>
        {
            var canvas = Builder.Canvas("Chapter");
            // The chapter canvas is resized to 1080 by 600, instead of the full-screen size
            // Builder.Canvas gives.
            canvas.gameObject.GetRectTransform().sizeDelta = new Vector2(1080, 600);
            canvas.gameObject.Add<GridLayoutGroup>();
            var ch = canvas.gameObject.Add<Chapter>();
            ch.chapterIcon = Builder.Image("ChapterIcon", canvas.transform);
            ch.title = Builder.TextMesh("ChapterTitle", canvas.transform);
            ch.progressTextMesh = Builder.TextMesh("ChapterProgress", canvas.transform);
            return canvas.gameObject;
        });
    }

    static void Transition()
    {
        // Built first in Transition because LevelTransition takes it as its
        // chapterCompleteGiftPrefab.
        ChapterGiftPopup = Builder.Prefab(null, () =>
        {
            var canvas = Builder.Canvas("ChapterGiftPopup");
            canvas.gameObject.Add<Popup>();
            var popup = canvas.gameObject.Add<ChapterGiftPopup>();
            popup.giftCardImage = Builder.Image("GiftCard", canvas.transform, 0, 0, 400, 600);
            popup.claimButton = Builder.Button("ClaimButton", canvas.transform, "CLAIM");
            return canvas.gameObject;
        });
        LevelTransition = Builder.Prefab(null, () =>
        {
            var canvas = Builder.Canvas("LevelTransition");
            var go = canvas.gameObject;
            var lt = go.Add<LevelTransition>();
            // All visible parts sit under one full-screen container, whose RectTransform the
            // transition keeps. The y offsets run from the chapter icon at 600 down to the share
            // and theme buttons at -800.
            var container = Builder.Element("TransitionContainer", go.transform, 0, 0, 1080, 1920);
            var ct = container.transform;
            lt.containerTransform = container.GetRectTransform();
            lt.chapterIconImage = Builder.Image("TransitionChapterIcon", ct, 0, 600);
            lt.chapterTitleText = Builder.TextMesh("TransitionChapterTitle", ct, null, 0, 500);
            lt.chapterProgressText = Builder.TextMesh("TransitionChapterProgress", ct, null, 0, 400);
            lt.filledCircleImage = Builder.Image("FilledCircle", ct, 0, 0, 300, 300);
            lt.filledCircleImage.material = new Material(Shader.Find("UI/FilledCircle"));
            lt.dashedCircleImage = Builder.Image("DashedCircle", ct, 0, 0, 300, 300);
            lt.levelNoText = Builder.Text("TransitionLevelNo", ct);
            var icons = Builder.Element("TransitionLevelIcons", ct, 0, -500, 600, 300);
            lt.gridLayoutGroup = icons.Add<GridLayoutGroup>();
            // Ten 50 by 50 icons are placed 60 apart and centred on zero, from index 0 at -270 to
            // index 9 at 270. The first icon's RectTransform also serves as
            // completedLevelTransform.
            lt.levelIconImages = Builder.Many(10, i => Builder.Image("TransitionLevelIcon" + i, icons.transform, i * 60 - 270, 0, 50, 50));
            lt.completedLevelTransform = lt.levelIconImages[0].rectTransform;
            lt.lockedLevelSprite = Builder.Art;
            lt.completedLevelSprite = Builder.Art;
            lt.chapterCompleteGiftPrefab = ChapterGiftPopup;
            var menu = go.Add<LevelTransitionMenu>();
            menu.levelTransition = lt;
            // "ContinueButton" is the name the scene command's transition reply tells the user to
            // click.
            menu.continueButton = Builder.Button("ContinueButton", ct, "CONTINUE", 0, -700);
            menu.shareButton = Builder.Button("ShareButton", ct, null, -300, -800);
            menu.themeMenuButton = Builder.Button("ThemeButton", ct, null, 300, -800);
            menu.themeMenuPrefab = ThemeMenu;
            go.Add<SlideCanvas>();
            return go;
        });
        // Registered last, so its levelTransitionPrefab gets the LevelTransition built just above.
        Builder.Prefab("CustomSceneManager", () =>
        {
            var csm = Builder.NewObject("CustomSceneManager").Add<CustomSceneManager>();
            csm.levelTransitionPrefab = LevelTransition;
            return csm.gameObject;
        });
    }

    static void Tutorials()
    {
        HintTutorial = Builder.Prefab(null, () =>
        {
            var canvas = Builder.Canvas("HintTutorial");
            var go = canvas.gameObject;
            var ht = go.Add<HintTutorial>();
            // There are three full-screen stages, one per tutorial step. Only ShowHintMenuStage
            // stays active; the other two are switched off at the end of this builder.
            ht.showHintMenuStage = Builder.Element("ShowHintMenuStage", go.transform, 0, 0, 1080, 1920);
            ht.useHintStage = Builder.Element("UseHintStage", go.transform, 0, 0, 1080, 1920);
            ht.giveFreeHintStage = Builder.Element("GiveFreeHintStage", go.transform, 0, 0, 1080, 1920);
            var dims = new List<Image>();
            dims.Add(Builder.Image("TutorialDim1", ht.showHintMenuStage.transform, 0, 0, 1080, 1920));
            Builder.Text("HintTutorialText", ht.showHintMenuStage.transform, "", "HINT_TUTORIAL");
            ht.showHintMenuButton = Builder.Button("TutorialHintButton", ht.showHintMenuStage.transform);
            ht.hintNumberText = Builder.Text("TutorialHintCount", ht.showHintMenuButton.transform);
            ht.hintMenuBackground = Builder.Image("TutorialHintMenu", ht.useHintStage.transform, 0, 0, 800, 800);
            ht.hintNumberText2 = Builder.TextMesh("TutorialHintCount2", ht.useHintStage.transform);
            ht.useHintButton = Builder.Button("TutorialUseHintButton", ht.useHintStage.transform, "USE_HINT");
            // The dim images are gathered in stage order, TutorialDim1 then TutorialDim2, and
            // handed over as an array.
            dims.Add(Builder.Image("TutorialDim2", ht.giveFreeHintStage.transform, 0, 0, 1080, 1920));
            // The free-hint text passes "2" as its localizer parameter.
            Builder.TextMesh("TutorialFreeHintText", ht.giveFreeHintStage.transform, "FREE_HINT").GetComponent<TextMeshUILocalizer>().parameters = new[] { "2" };
            ht.thanksforHintsButton = Builder.Button("ThanksButton", ht.giveFreeHintStage.transform, "THANKS");
            ht.dimBackgroundImages = dims.ToArray();
            // Reads the FingerTutorial field set near the start of Register.
            ht.fingerTutorialPrefab = FingerTutorial;
            ht.useHintStage.SetActive(false);
            ht.giveFreeHintStage.SetActive(false);
            return go;
        });
    }
}
