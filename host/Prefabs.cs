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
    public static GameObject Chapter, LevelButton, LevelTransition, ChapterGiftPopup, HintMenu, DiamondMenu,
        DoubleRewardPopup, ThemeMenu, FingerTutorial, LevelCompleteMessage, DiamondImage, LevelNoLabel,
        FireCanSpread, HintTutorial;

    public static void Register()
    {
        B.Prefab("ExplotionSoundEffect", () =>
        {
            var go = B.Go("ExplotionSoundEffect");
            B.Audio(go);
            var effect = go.Add<ExplotionSoundEffect>();
            effect.explotionClip = B.Clip("explosion");
            effect.reversedExplotionClip = B.Clip("explosion_reversed");
            return go;
        });
        B.Prefab("SoundManager", () =>
        {
            var sm = B.Go("SoundManager").Add<SoundManager>();
            sm.transitionInClip = B.Clip("transition_in");
            sm.transitionOutClip = B.Clip("transition_out");
            sm.burnShortClip = B.Clip("burn_short");
            sm.successClip = B.Clip("success");
            return sm.gameObject;
        });
        B.Prefab("Explosion", () =>
        {
            var e = B.Go("Explosion").Add<Explosion>();
            e.explosionCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            return e.gameObject;
        });
        B.Prefab("Hint", () =>
        {
            var canvas = B.Canvas("Hint");
            canvas.renderMode = RenderMode.WorldSpace;
            var hint = canvas.gameObject.Add<Hint>();
            hint.hintBorder = ThemedImage("HintBorder", canvas.transform, ImageColorThemeListener.ThemeColor.Hint);
            hint.hintCenter = ThemedImage("HintCenter", canvas.transform, ImageColorThemeListener.ThemeColor.HintCircle);
            return canvas.gameObject;
        });
        B.Prefab("ShapeTransformController", () =>
        {
            var go = B.Go("ShapeTransformController");
            var c = go.Add<ShapeTransformController>();
            c.touchSpriteRenderer = B.Go("Touch", go.transform).Add<SpriteRenderer>();
            c.iconSprites = B.Many(3, i => B.Art);
            var h = go.Add<ShapeTransformControllerHint>();
            h.hintObject = B.Go("HandleHint", go.transform);
            h.hintArrowContainer = B.Go("ArrowContainer", h.hintObject.transform).transform;
            h.hintArrow = B.Go("Arrow", h.hintArrowContainer).transform;
            h.hintArrow.gameObject.Add<SpriteRenderer>().sprite = B.Art;
            h.hintArrowContainer.gameObject.SetActive(false);
            h.hintObject.SetActive(false);
            return go;
        });

        FingerTutorial = B.Prefab(null, () =>
        {
            var go = B.Go("FingerTutorial");
            go.Add<SpriteRenderer>().sprite = B.Art;
            go.Add<DalSpriteAnimation>().sprites = B.Many(2, i => B.Art);
            return go;
        });
        DiamondImage = B.Prefab(null, () => B.Img("Diamond", null).gameObject);
        LevelNoLabel = B.Prefab(null, () =>
        {
            var canvas = B.Canvas("LevelNoLabel");
            canvas.renderMode = RenderMode.WorldSpace;
            B.Txt("ShowcaseLevelNo", canvas.transform);
            return canvas.gameObject;
        });
        LevelCompleteMessage = B.Prefab(null, () =>
        {
            var canvas = B.Canvas("LevelCompleteMessage");
            B.Txt("LevelCompleteText", canvas.transform, "", "LEVEL_COMPLETE");
            return canvas.gameObject;
        });
        FireCanSpread = B.Prefab(null, () =>
        {
            var canvas = B.Canvas("FireCanSpread");
            var fcs = canvas.gameObject.Add<FireCanSpread>();
            fcs.message = B.Txt("FireCanSpreadText", canvas.transform, "", "FIRE_CAN_SPREAD").gameObject;
            fcs.message.Add<TextRevealEffect>();
            return canvas.gameObject;
        });

        Ads();
        Store();
        Menus();
        Transition();
        Tutorials();
    }

    static GameObject ThemedImage(string name, Transform parent, ImageColorThemeListener.ThemeColor color)
    {
        var image = B.Img(name, parent, 0, 0, 1, 1);
        image.gameObject.Add<ImageColorThemeListener>().themeColor = color;
        return image.gameObject;
    }

    /// <summary>
    /// The particle controller of a theme: burning, generator and explosion systems in its colour.
    /// </summary>
    public static GameObject ParticleController(string theme, Color color)
    {
        return B.Prefab(null, () =>
        {
            var go = B.Go("ParticleController " + theme);
            var pc = go.Add<ParticleController>();
            pc.burningParticleSystem = Particles("Burning", go.transform, color, 90);
            pc.generatorParticleSystem = Particles("Generator", go.transform, color * 0.8f, 90);
            pc.explotionParticleSystem = Particles("Explosion", go.transform, color, 360);
            return go;
        });
    }

    static ParticleSystem Particles(string name, Transform parent, Color color, float arc)
    {
        var ps = B.Go(name, parent).Add<ParticleSystem>();
        var main = ps.main;
        main.startColor = color;
        main.maxParticles = 5000;
        var shape = ps.shape;
        shape.arc = arc;
        return ps;
    }

    public static GameObject Background(string theme, Color color)
    {
        return B.Prefab(null, () =>
        {
            var go = B.Go("Background " + theme, null, typeof(MeshFilter), typeof(MeshRenderer));
            var bg = go.Add<Background>();
            bg.backgroundMaterial = new Material(Shader.Find("Background")) { color = color };
            go.GetComponent<MeshRenderer>().material = bg.backgroundMaterial;
            return go;
        });
    }

    static void Ads()
    {
        B.Prefab("FakeInter", () =>
        {
            var canvas = B.Canvas("FakeInter");
            B.Txt("FakeInterText", canvas.transform, "Interstitial ad");
            canvas.gameObject.Add<DalFakeInter>().closeButton = B.Btn("CloseInterButton", canvas.transform);
            return canvas.gameObject;
        });
        B.Prefab("FakeBanner", () =>
        {
            var canvas = B.Canvas("FakeBanner");
            B.Txt("FakeBannerText", canvas.transform, "Banner ad");
            canvas.gameObject.Add<DalFakeBanner>();
            return canvas.gameObject;
        });
        B.Prefab("FakeRewarded", () =>
        {
            var canvas = B.Canvas("FakeRewarded");
            B.Txt("FakeRewardedText", canvas.transform, "Rewarded ad");
            var ad = canvas.gameObject.Add<DalFakeRewarded>();
            ad.closeButton = B.Btn("CloseRewardedButton", canvas.transform);
            ad.giveRewardButton = B.Btn("GiveRewardButton", canvas.transform);
            return canvas.gameObject;
        });
    }

    static void Store()
    {
        B.Prefab("LoadingPopup", () =>
        {
            var canvas = B.Canvas("LoadingPopup");
            var lp = canvas.gameObject.Add<LoadingPopup>();
            lp.backgroundImage = B.Img("LoadingBackground", canvas.transform, 0, 0, 1080, 1920);
            lp.loadingCircle = B.Img("LoadingCircle", canvas.transform).rectTransform;
            return canvas.gameObject;
        });
        HintMenu = B.Prefab(null, () =>
        {
            var canvas = B.Canvas("HintMenu");
            var go = canvas.gameObject;
            go.Add<Popup>();
            var menu = go.Add<HintMenu>();
            menu.numberOfHintText = B.Tmp("HintMenuCount", go.transform);
            menu.useHintButton = B.Btn("UseHintButton", go.transform, "USE_HINT");
            foreach (BuyHintButton.Type type in System.Enum.GetValues(typeof(BuyHintButton.Type)))
            {
                var button = B.Btn("BuyHint" + (int)type + "Button", go.transform);
                var buy = button.gameObject.Add<BuyHintButton>();
                buy.type = type;
                buy.priceTextMesh = B.Txt("BuyHint" + (int)type + "Price", button.transform);
                buy.hintsTextMesh = B.Tmp("BuyHint" + (int)type + "Hints", button.transform);
            }
            B.Btn("RewardedHintButton", go.transform, "WATCH_AD").gameObject.Add<RewardedHintButton>();
            B.CloseButton("CloseHintMenuButton", go);
            return go;
        });
        DiamondMenu = B.Prefab(null, () =>
        {
            var canvas = B.Canvas("DiamondMenu");
            var go = canvas.gameObject;
            go.Add<Popup>();
            foreach (BuyDiamondsButton.Type type in System.Enum.GetValues(typeof(BuyDiamondsButton.Type)))
            {
                var button = B.Btn("BuyDiamonds" + (int)type + "Button", go.transform);
                var buy = button.gameObject.Add<BuyDiamondsButton>();
                buy.type = type;
                buy.priceText = B.Txt("BuyDiamonds" + (int)type + "Price", button.transform);
                buy.diamondsNumberText = B.Txt("BuyDiamonds" + (int)type + "Number", button.transform);
            }
            B.CloseButton("CloseDiamondMenuButton", go);
            return go;
        });
        DoubleRewardPopup = B.Prefab(null, () =>
        {
            var canvas = B.Canvas("DoubleRewardPopup");
            canvas.gameObject.Add<DoubleRewardPopup>().doubleRewardButton = B.Btn("DoubleRewardButton", canvas.transform, "DOUBLE_REWARD");
            return canvas.gameObject;
        });
    }

    static void Menus()
    {
        B.Prefab("DevWindow", () =>
        {
            var canvas = B.Canvas("DevWindow");
            var dev = canvas.gameObject.Add<DevWindow>();
            dev.sendButton = B.Btn("SendButton", canvas.transform);
            dev.clearButton = B.Btn("ClearButton", canvas.transform);
            dev.closeButton = B.Btn("CloseDevButton", canvas.transform);
            dev.commandField = B.Img("CommandField", canvas.transform, 0, 0, 800, 100).gameObject.Add<InputField>();
            dev.outputText = B.Txt("DevOutput", canvas.transform);
            return canvas.gameObject;
        });
        ThemeMenu = B.Prefab(null, () =>
        {
            var canvas = B.Canvas("ThemeMenu");
            canvas.gameObject.Add<Popup>();
            B.Tmp("ThemeMenuTitle", canvas.transform, "", "THEMES");
            B.CloseButton("CloseThemeMenuButton", canvas.gameObject);
            return canvas.gameObject;
        });
        LevelButton = B.Prefab(null, () =>
        {
            var button = B.Btn("LevelButton", null);
            var lb = button.gameObject.Add<LevelButton>();
            lb.button = button;
            lb.unlockedStroked = B.Img("UnlockedStroked", button.transform);
            lb.currentDashed = B.Img("CurrentDashed", button.transform);
            lb.currentStroked = B.Img("CurrentStroked", button.transform);
            lb.completedFilled = B.Img("CompletedFilled", button.transform);
            lb.levelNoText = B.Txt("LevelButtonNo", button.transform);
            foreach (var g in new Graphic[] { lb.unlockedStroked, lb.currentDashed, lb.currentStroked, lb.completedFilled, lb.levelNoText })
                g.gameObject.SetActive(false);
            return button.gameObject;
        });
        B.Prefab("LevelButtonPool", () =>
        {
            var pool = B.Go("LevelButtonPool").Add<LevelButtonPool>();
            pool.levelButtonPrefab = LevelButton;
            return pool.gameObject;
        });
        Chapter = B.Prefab(null, () =>
        {
            var canvas = B.Canvas("Chapter");
            canvas.gameObject.Rt().sizeDelta = new Vector2(1080, 600);
            canvas.gameObject.Add<GridLayoutGroup>();
            var ch = canvas.gameObject.Add<Chapter>();
            ch.chapterIcon = B.Img("ChapterIcon", canvas.transform);
            ch.title = B.Tmp("ChapterTitle", canvas.transform);
            ch.progressTextMesh = B.Tmp("ChapterProgress", canvas.transform);
            return canvas.gameObject;
        });
    }

    static void Transition()
    {
        ChapterGiftPopup = B.Prefab(null, () =>
        {
            var canvas = B.Canvas("ChapterGiftPopup");
            canvas.gameObject.Add<Popup>();
            var popup = canvas.gameObject.Add<ChapterGiftPopup>();
            popup.giftCardImage = B.Img("GiftCard", canvas.transform, 0, 0, 400, 600);
            popup.claimButton = B.Btn("ClaimButton", canvas.transform, "CLAIM");
            return canvas.gameObject;
        });
        LevelTransition = B.Prefab(null, () =>
        {
            var canvas = B.Canvas("LevelTransition");
            var go = canvas.gameObject;
            var lt = go.Add<LevelTransition>();
            var container = B.Ui("TransitionContainer", go.transform, 0, 0, 1080, 1920);
            var ct = container.transform;
            lt.containerTransform = container.Rt();
            lt.chapterIconImage = B.Img("TransitionChapterIcon", ct, 0, 600);
            lt.chapterTitleText = B.Tmp("TransitionChapterTitle", ct, "", null, 0, 500);
            lt.chapterProgressText = B.Tmp("TransitionChapterProgress", ct, "", null, 0, 400);
            lt.filledCircleImage = B.Img("FilledCircle", ct, 0, 0, 300, 300);
            lt.filledCircleImage.material = new Material(Shader.Find("UI/FilledCircle"));
            lt.dashedCircleImage = B.Img("DashedCircle", ct, 0, 0, 300, 300);
            lt.levelNoText = B.Txt("TransitionLevelNo", ct);
            var icons = B.Ui("TransitionLevelIcons", ct, 0, -500, 600, 300);
            lt.gridLayoutGroup = icons.Add<GridLayoutGroup>();
            lt.levelIconImages = B.Many(10, i => B.Img("TransitionLevelIcon" + i, icons.transform, i * 60 - 270, 0, 50, 50));
            lt.completedLevelTransform = lt.levelIconImages[0].rectTransform;
            lt.lockedLevelSprite = B.Art;
            lt.completedLevelSprite = B.Art;
            lt.chapterCompleteGiftPrefab = ChapterGiftPopup;
            var menu = go.Add<LevelTransitionMenu>();
            menu.levelTransition = lt;
            menu.continueButton = B.Btn("ContinueButton", ct, "CONTINUE", 0, -700);
            menu.shareButton = B.Btn("ShareButton", ct, null, -300, -800);
            menu.themeMenuButton = B.Btn("ThemeButton", ct, null, 300, -800);
            menu.themeMenuPrefab = ThemeMenu;
            go.Add<SlideCanvas>();
            return go;
        });
        B.Prefab("CustomSceneManager", () =>
        {
            var csm = B.Go("CustomSceneManager").Add<CustomSceneManager>();
            csm.levelTransitionPrefab = LevelTransition;
            return csm.gameObject;
        });
    }

    static void Tutorials()
    {
        HintTutorial = B.Prefab(null, () =>
        {
            var canvas = B.Canvas("HintTutorial");
            var go = canvas.gameObject;
            var ht = go.Add<HintTutorial>();
            ht.showHintMenuStage = B.Ui("ShowHintMenuStage", go.transform, 0, 0, 1080, 1920);
            ht.useHintStage = B.Ui("UseHintStage", go.transform, 0, 0, 1080, 1920);
            ht.giveFreeHintStage = B.Ui("GiveFreeHintStage", go.transform, 0, 0, 1080, 1920);
            var dims = new List<Image>();
            dims.Add(B.Img("TutorialDim1", ht.showHintMenuStage.transform, 0, 0, 1080, 1920));
            B.Txt("HintTutorialText", ht.showHintMenuStage.transform, "", "HINT_TUTORIAL");
            ht.showHintMenuButton = B.Btn("TutorialHintButton", ht.showHintMenuStage.transform);
            ht.hintNumberText = B.Txt("TutorialHintCount", ht.showHintMenuButton.transform);
            ht.hintMenuBackground = B.Img("TutorialHintMenu", ht.useHintStage.transform, 0, 0, 800, 800);
            ht.hintNumberText2 = B.Tmp("TutorialHintCount2", ht.useHintStage.transform);
            ht.useHintButton = B.Btn("TutorialUseHintButton", ht.useHintStage.transform, "USE_HINT");
            dims.Add(B.Img("TutorialDim2", ht.giveFreeHintStage.transform, 0, 0, 1080, 1920));
            B.Tmp("TutorialFreeHintText", ht.giveFreeHintStage.transform, "", "FREE_HINT").GetComponent<TextMeshUILocalizer>().parameters = new[] { "2" };
            ht.thanksforHintsButton = B.Btn("ThanksButton", ht.giveFreeHintStage.transform, "THANKS");
            ht.dimBackgroundImages = dims.ToArray();
            ht.fingerTutorialPrefab = FingerTutorial;
            ht.useHintStage.SetActive(false);
            ht.giveFreeHintStage.SetActive(false);
            return go;
        });
    }
}
