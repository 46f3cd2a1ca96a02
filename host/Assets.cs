using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The ScriptableObject assets and the singletons' prefabs that hold them: themes, level and chapter
/// lists for every pack, chapter gifts, the texts.
/// </summary>
public static class Assets
{
    public static LevelList JourneyLevels, CinematicLevels;
    public static ChapterList JourneyChapters;

    /// <summary>
    /// Extra prefabs the tutorial levels carry: the spreading-fire message on level 2, the first
    /// with an explosion chain, and the hint tutorial on level 3.
    /// </summary>
    public static readonly Dictionary<int, GameObject> LevelExtras = new Dictionary<int, GameObject>();

    public static void Register()
    {
        var themes = ScriptableObject.CreateInstance<GameThemeList>();
        themes.themes.Add(Theme(0, "Classic", GameTheme.PriceTier.Free, new Color(0.95f, 0.95f, 0.9f), new Color(0.1f, 0.12f, 0.2f), new Color(1f, 0.55f, 0.1f)));
        themes.themes.Add(Theme(1, "Ember", GameTheme.PriceTier.Tier1, new Color(1f, 0.85f, 0.6f), new Color(0.25f, 0.05f, 0.05f), new Color(1f, 0.3f, 0.2f)));
        Builder.Prefab("GameThemeManager", () =>
        {
            var gtm = Builder.NewObject("GameThemeManager").Add<GameThemeManager>();
            gtm.themeList = themes;
            return gtm.gameObject;
        });
        Builder.Prefab("Localizer", () =>
        {
            var loc = Builder.NewObject("Localizer").Add<Localizer>();
            loc.textAsset = Resources.Load<TextAsset>("texts");
            return loc.gameObject;
        });

        LevelExtras[2] = Prefabs.FireCanSpread;
        LevelExtras[3] = Prefabs.HintTutorial;
        foreach (var pack in TornevelData.PackIds)
        {
            var levels = ScriptableObject.CreateInstance<LevelList>();
            levels.name = pack;
            for (int n = 1; ; n++)
            {
                var json = Resources.Load<TextAsset>("Levels/" + pack + "/" + n);
                if (json == null)
                    break;
                GameObject extra;
                levels.levels.Add(new LevelInfo { levelJson = json, extraPrefabs = LevelExtras.TryGetValue(n, out extra) && pack == TornevelData.PackIdJourney ? new[] { extra } : new GameObject[0] });
            }
            var chapters = ScriptableObject.CreateInstance<ChapterList>();
            chapters.name = pack;
            // A pack without levels keeps one empty chapter, so its menus have something to show.
            chapters.chapters = levels.NumberOfLevels == 0
                ? new[] { Chapter("Coming Soon", 1, 0) }
                : new[] { Chapter("Beginnings", 1, 5), Chapter("Sparks", 6, levels.NumberOfLevels) };
            Resources.Register("LevelLists/" + pack, levels);
            Resources.Register("ChapterLists/" + pack, chapters);
            if (pack == TornevelData.PackIdJourney)
            {
                JourneyLevels = levels;
                JourneyChapters = chapters;
            }
        }

        // The cinematic grid is 11 by 11 levels: the journey's levels without handles, over and
        // over (a handle hint left undone holds back every hint).
        var plain = JourneyLevels.levels.FindAll(l => l.LevelData.handles.Count == 0);
        CinematicLevels = ScriptableObject.CreateInstance<LevelList>();
        for (int i = 0; i < 121; i++)
            CinematicLevels.levels.Add(new LevelInfo { levelJson = plain[i % plain.Count].levelJson });

        var themeGift = ScriptableObject.CreateInstance<ChapterGift>();
        themeGift.type = ChapterGift.Type.Theme;
        themeGift.themeId = 1;
        themeGift.previewSprite = Builder.Art;
        var packGift = ScriptableObject.CreateInstance<ChapterGift>();
        packGift.type = ChapterGift.Type.Pack;
        packGift.packId = TornevelData.PackIdExpert;
        packGift.previewSprite = Builder.Art;
        Builder.Prefab("ChapterGiftManager", () =>
        {
            var cgm = Builder.NewObject("ChapterGiftManager").Add<ChapterGiftManager>();
            cgm.chapterGifts = new[] { themeGift, packGift };
            return cgm.gameObject;
        });
    }

    static ChapterList.Chapter Chapter(string name, int first, int last)
    {
        return new ChapterList.Chapter { chapterName = name, firstLevel = first, lastLevel = last, chapterIcon = Builder.Art };
    }

    /// <summary>
    /// A theme: line and background colours, an accent for every other colour, its own particle
    /// controller and background prefabs, blank sprites.
    /// </summary>
    static GameTheme Theme(int id, string name, GameTheme.PriceTier price, Color line, Color background, Color accent)
    {
        var t = ScriptableObject.CreateInstance<GameTheme>();
        t.name = name;
        t.themeName = name;
        t.id = id;
        t.price = price;
        foreach (var f in typeof(GameTheme).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.FieldType == typeof(Color))
                f.SetValue(t, accent);
            else if (f.FieldType == typeof(Sprite))
                f.SetValue(t, Builder.Art);
        }
        t.normalLineColor = line;
        t.secondaryLineColor = Color.Lerp(line, background, 0.5f);
        t.nonFlammableLineColor = Color.gray;
        t.backgroundColor = background;
        t.themeMenuButtonTextColor = t.buttonTextColor = t.levelMenuLevelButtonTextCurrent = line;
        t.levelMenuLevelButtonTextCompleted = background;
        t.lineWidth = 0.05f;
        t.lineMesh = new Mesh();
        t.lineIntersectionMesh = new Mesh();
        Builder.Set(t, "lineMaterial", new Material(Shader.Find("Line")));
        Builder.Set(t, "generatorLineMaterial", new Material(Shader.Find("GeneratorLine")));
        t.particleControllerPrefab = Prefabs.ParticleController(name, accent);
        t.backgroundPrefab = Prefabs.Background(name, background);
        return t;
    }
}
