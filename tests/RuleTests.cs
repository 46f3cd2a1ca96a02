/*
 * Checks the rules the game rests on through its static data and library APIs, each body in a
 * fresh Isolated.Run load with its own save path. Tests of persistence run two bodies on one
 * shared path: the first writes, the second reads back what a new launch would see. Most bodies
 * call the rules directly with no scene; those that need registered levels, chapters, texts or
 * gifts call Game.Register or Game.Start first. State set in one body never reaches another, so
 * each test may assume an empty save.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Pelnelin;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;

/// <summary>
/// The rules the game rests on: save data, progress, ads cadence and the library pieces.
/// </summary>
public class RuleTests
{
    [Fact]
    public void ProgressUnlockNeverMovesBackAndKeysArePerPack()
    {
        Isolated.Run(() =>
        {
            // A fresh save starts every pack at level 1.
            Assert.Equal(1, TornevelData.LastUnlockedLevel(TornevelData.PackIdJourney));
            // UnlockLevel returns true only when it raises the last unlocked level: 5 over 1 does,
            // then 3 and 5 again do not, and the level stays 5.
            Assert.True(TornevelData.UnlockLevel(TornevelData.PackIdJourney, 5));
            Assert.False(TornevelData.UnlockLevel(TornevelData.PackIdJourney, 3));
            Assert.False(TornevelData.UnlockLevel(TornevelData.PackIdJourney, 5));
            Assert.Equal(5, TornevelData.LastUnlockedLevel(TornevelData.PackIdJourney));
            Assert.Equal(1, TornevelData.LastUnlockedLevel(TornevelData.PackIdExpert));

            // Unlocking the same hint twice stores it once, in the journey pack's own list; the
            // expert pack keeps a separate list.
            TornevelData.UnlockHint(TornevelData.PackIdJourney, 2);
            TornevelData.UnlockHint(TornevelData.PackIdJourney, 2);
            Assert.True(TornevelData.IsHintUnlocked(TornevelData.PackIdJourney, 2));
            Assert.False(TornevelData.IsHintUnlocked(TornevelData.PackIdExpert, 2));
            Assert.Single(DalDataManager.GetIntList("journey_pack_hint"));

            // Theme unlocks behave the same way: a repeat adds no second entry.
            TornevelData.UnlockTheme(3);
            TornevelData.UnlockTheme(3);
            Assert.True(TornevelData.IsThemeUnlocked(3));
            Assert.Single(DalDataManager.GetIntList("unlocked_themes"));

            // The journey pack is open from the start; any other pack needs UnlockPack, and
            // unlocking one leaves the rest locked.
            Assert.True(TornevelData.IsPackUnlocked(TornevelData.PackIdJourney));
            Assert.False(TornevelData.IsPackUnlocked(TornevelData.PackIdExpert));
            TornevelData.UnlockPack(TornevelData.PackIdExpert);
            Assert.True(TornevelData.IsPackUnlocked(TornevelData.PackIdExpert));
            Assert.False(TornevelData.IsPackUnlocked(TornevelData.PackIdExpert2));
        });
    }

    [Fact]
    public void SaveStoreRoundTripsResetsAndRefusesAnythingButAString()
    {
        // Both runs share this path, so the second load reads the file the first saved.
        var path = Game.NewDataPath();
        Isolated.Run(() =>
        {
            // One value of each kind the store holds; the two lists are changed in place through
            // their getters and Save still writes them.
            DalDataManager.SetInt("i", 3);
            // 1L << 40 is 1,099,511,627,776, beyond int range, so a value narrowed to int would
            // not read back.
            DalDataManager.SetLong("l", 1L << 40);
            DalDataManager.SetBool("b", true);
            DalDataManager.SetFloat("f", 0.5f);
            DalDataManager.SetString("s", "text");
            DalDataManager.GetIntList("il").Add(4);
            DalDataManager.GetStringList("sl").Add("x");
            DalDataManager.Save();
        }, path);
        Isolated.Run(() =>
        {
            Assert.Equal(3, DalDataManager.GetInt("i"));
            Assert.Equal(1L << 40, DalDataManager.GetLong("l"));
            Assert.True(DalDataManager.GetBool("b"));
            Assert.Equal(0.5f, DalDataManager.GetFloat("f", 0));
            Assert.Equal("text", DalDataManager.GetString("s"));
            Assert.Equal(new List<int> { 4 }, DalDataManager.GetIntList("il"));
            Assert.Equal(new List<string> { "x" }, DalDataManager.GetStringList("sl"));
            // Dump shows keys tracked per value type, the int key i listed under intKeys.
            Assert.Contains("\"intKeys\":[\"i\"]", DalDataManager.Dump());

            // Reset deletes the file and clears memory, so a missing int reads as 0 again.
            DalDataManager.Reset();
            Assert.False(File.Exists(DalDataManager.FilePath));
            Assert.Equal(0, DalDataManager.GetInt("i"));

            // A file holding another type than the one JSON string is refused.
            DalDataManager.Reset();
            // With the file gone after Reset, File.Create starts an empty file that
            // BinaryFormatter fills with a list of strings.
            using (var fs = File.Create(DalDataManager.FilePath))
                new BinaryFormatter().Serialize(fs, new List<string> { "x" });
            Assert.Throws<SerializationException>(() => DalDataManager.Load());
        }, path);
    }

    [Fact]
    public void PlayerDataFileLayoutReadsBackAndResets()
    {
        // As above, the second run reads back what the first wrote.
        var path = Game.NewDataPath();
        Isolated.Run(() =>
        {
            // A fresh player data object reports a first open.
            Assert.True(DataManager.Data.firstOpen);
            DataManager.Data.lastLevel = 7;
            DataManager.Data.hintUnlockedLevels.Add(2);
            // Quitting saves.
            Application.Quit();
            // BinaryReader.ReadString reads a 7-bit encoded length then UTF-8 bytes, so the JSON
            // must have been written with BinaryWriter.Write(string); the final Position check
            // shows nothing follows the closing byte.
            using (var reader = new BinaryReader(File.OpenRead(DataManager.FilePath)))
            {
                Assert.Equal(0, reader.ReadByte());
                Assert.Equal(new[] { 1, -1, 1, 0 }, new[] { reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32() });
                Assert.Equal(6, reader.ReadByte());
                Assert.Equal(1, reader.ReadInt32());
                Assert.Contains("\"lastLevel\":7", reader.ReadString());
                Assert.Equal(11, reader.ReadByte());
                Assert.Equal(reader.BaseStream.Length, reader.BaseStream.Position);
            }
        }, path);
        Isolated.Run(() =>
        {
            Assert.Equal(7, DataManager.Data.lastLevel);
            Assert.Equal(new List<int> { 2 }, DataManager.Data.hintUnlockedLevels);
            // A field never set keeps -1 through the save and load.
            Assert.Equal(-1, DataManager.Data.dailyRewardLastDay);
            // Reset removes the file and the data returns to its defaults, lastLevel back to 1.
            DataManager.Reset();
            Assert.False(File.Exists(DataManager.FilePath));
            Assert.Equal(1, DataManager.Data.lastLevel);
        }, path);
    }

    [Fact]
    public void InterstitialCadenceSkipsEarlyJourneyLevelsThenOneInFour()
    {
        Isolated.Run(() =>
        {
            // Journey levels up to 4 show no interstitial, and that check writes nothing to the
            // save.
            CustomSceneManager.CurrentPack = TornevelData.PackIdJourney;
            CustomSceneManager.CurrentLevel = 4;
            Assert.False(GameState.IsInterTime());
            Assert.False(File.Exists(DalDataManager.FilePath));

            // From level 5 each call advances the counter: the first call and every fourth after
            // it are true, so calls 1 and 5 of six give true.
            CustomSceneManager.CurrentLevel = 5;
            var seen = new bool[6];
            for (int i = 0; i < seen.Length; i++)
                seen[i] = GameState.IsInterTime();
            Assert.Equal(new[] { true, false, false, false, true, false }, seen);

            // Other packs count from their first level; the counter is saved.
            CustomSceneManager.CurrentPack = TornevelData.PackIdExpert;
            CustomSceneManager.CurrentLevel = 1;
            // The counter carries over from the six journey calls: calls 7 and 8 are false and
            // call 9, index 8 = 4 × 2, is true.
            Assert.False(GameState.IsInterTime());
            Assert.False(GameState.IsInterTime());
            Assert.True(GameState.IsInterTime());
            Assert.Contains("inter_counter", File.ReadAllText(DalDataManager.FilePath));
        });
    }

    [Fact]
    public void BucketKeepsCountsPerRoundAndPeekIsThePick()
    {
        Isolated.Run(() =>
        {
            // Each item is held with a count per round; a count of 0 keeps it out of every round.
            var bucket = new DalBucket<string>();
            bucket.Add("a", 3);
            bucket.Add("b", 1);
            bucket.Add("none", 0);
            // Every round of four draws gives exactly three a and one b in some order, after which
            // the pool refills.
            for (int round = 0; round < 3; round++)
            {
                var picks = new List<string>();
                // Peek shows the next pick without consuming it: two Peeks agree and the following
                // PickRandom returns that same item.
                var peeked = bucket.Peek();
                Assert.Equal(peeked, bucket.Peek());
                Assert.Equal(peeked, bucket.PickRandom());
                picks.Add(peeked);
                for (int i = 0; i < 3; i++)
                    picks.Add(bucket.PickRandom());
                picks.Sort();
                Assert.Equal(new[] { "a", "a", "a", "b" }, picks);
            }

            // Reset starts a full round again, whatever was drawn.
            bucket.PickRandom();
            // After a partial round, Reset restores the full pool, so four draws again give three
            // a and one b.
            bucket.Reset();
            var all = new List<string>();
            for (int i = 0; i < 4; i++)
                all.Add(bucket.PickRandom());
            all.Sort();
            Assert.Equal(new[] { "a", "a", "a", "b" }, all);
        });
    }

    [Fact]
    public void StateMachineRunsDefinedActionsOnly()
    {
        Isolated.Run(() =>
        {
            // States are keyed by name and transitions by action number; the current state is set
            // directly before any action runs.
            var machine = new DalStateMachine<string, int>();
            machine.AddState("idle");
            machine.AddState("run");
            string seen = null;
            machine.AddTransition("idle", "run", 1, (from, to) => seen = from + ">" + to);
            machine.AddTransition("run", "idle", 2);
            machine.currentState = "idle";

            // Action 2 has no transition from idle, so it returns false and changes neither the
            // state nor the callback's record.
            Assert.False(machine.Action(2));
            Assert.Equal("idle", machine.currentState);
            Assert.Null(seen);

            // A defined action moves the state and calls its callback with the from and to states.
            Assert.True(machine.Action(1));
            Assert.Equal("idle>run", seen);
            Assert.Equal("run", machine.currentState);
            Assert.False(machine.Action(1));
            Assert.True(machine.Action(2));
            Assert.Equal("idle", machine.currentState);
            // A second transition from idle on action 1 is refused with ArgumentException, even
            // though it leads somewhere else.
            Assert.Throws<ArgumentException>(() => machine.AddTransition("idle", "idle", 1));
        });
    }

    [Fact]
    public void EasingCurvesRunFromZeroToOneAndLookUpByName()
    {
        Isolated.Run(() =>
        {
            // Every named ease maps to a function running from 0 to 1 within five decimals; an
            // undefined value such as 99 gives null.
            foreach (DalEasing.Ease ease in Enum.GetValues(typeof(DalEasing.Ease)))
            {
                var f = DalEasing.GetEasingFunction(ease);
                Assert.NotNull(f);
                Assert.Equal(0f, f(0), 5);
                Assert.Equal(1f, f(1), 5);
            }
            Assert.Null(DalEasing.GetEasingFunction((DalEasing.Ease)99));
            // The expected values agree with 1 − (1 − t)² at t = 0.5 (0.75) and 2t² at t = 0.25
            // (0.125).
            Assert.Equal(0.75f, DalEasing.SmoothStop2(0.5f), 5);
            Assert.Equal(0.125f, DalEasing.SmoothStart2Stop2(0.25f), 5);
            Assert.Equal(0.5f, DalEasing.SmoothStart3Stop3(0.5f), 5);
            Assert.Equal(15f, DalEasing.Interpolate(10f, 20f, 0.5f, DalEasing.Linear), 5);

            // On a 0 to 10 linear range, 0.3 gives 3 and 1.3 comes back down to 7; 0.3 with 1 as
            // second argument gives the same 7.
            var interpolation = new DalInterpolation(0, 10, DalEasing.Linear);
            Assert.Equal(3f, interpolation.InterpolatePingPong(0.3f), 4);
            Assert.Equal(7f, interpolation.InterpolatePingPong(1.3f), 4);
            Assert.Equal(7f, interpolation.InterpolatePingPong(0.3f, 1), 4);
            Assert.Equal(new Vector2(1, 2), new DalInterpolationV2(Vector2.zero, new Vector2(2, 4), DalEasing.Linear).Interpolate(0.5f));
        });
    }

    [Fact]
    public void TimerExpiresAndDaysCountFromFirstOpen()
    {
        Isolated.Run(() =>
        {
            // An unknown timer reports zero, and one already past reports negative time rather
            // than zero.
            Assert.Equal(TimeSpan.Zero, DalTimer.GetRemainingTime("none"));
            DalTimer.SetupTimer("later", DateTime.Now.AddHours(1));
            DalTimer.SetupTimer("past", DateTime.Now.AddMinutes(-1));
            Assert.InRange(DalTimer.GetRemainingTime("later").TotalMinutes, 58, 60);
            Assert.True(DalTimer.GetRemainingTime("past").TotalHours < 0);
            // Setting up a timer writes the save file.
            Assert.True(File.Exists(DalDataManager.FilePath));

            // With no stored first open the current day is 0; a first-open value three days back
            // makes it 3.
            DalDay.Init();
            Assert.Equal(0, DalDay.GetCurrentDay());
            // The first open is stored as ToLongDateString text, whose form depends on the current
            // culture.
            PlayerPrefs.SetString("DalDay.firstOpen", DateTime.Now.AddDays(-3).ToLongDateString());
            DalDay.Init();
            Assert.Equal(3, DalDay.GetCurrentDay());

            // Written in one language and region, read in another.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // Timer and first-open day are written under tr-TR and read under en-US; the
                // remaining time must still match within a second.
                CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
                var target = new DateTime(2100, 1, 20);
                DalTimer.SetupTimer("later", target);
                // An empty first-open value makes Init count from now again, so the day under the
                // other culture is 0.
                PlayerPrefs.SetString("DalDay.firstOpen", "");
                DalDay.Init();
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                Assert.InRange((target - DateTime.Now - DalTimer.GetRemainingTime("later")).TotalSeconds, -1, 1);
                Assert.Equal(0, DalDay.GetCurrentDay());
            }
            finally
            {
                // Restored even if an assertion fails, since CurrentCulture belongs to the running
                // thread.
                CultureInfo.CurrentCulture = culture;
            }
        });
    }

    [Fact]
    public void ShapeGenerationBuildsItsNodesAndEdges()
    {
        Isolated.Run(() =>
        {
            // Edges are a flat list of index pairs: 0-1, 1-2, 2-3 and 3-0 close the ring.
            var circle = ShapeGeneration.CreateCircle(4);
            Assert.Equal(4, circle.nodes.Count);
            Assert.Equal(new List<int> { 0, 1, 1, 2, 2, 3, 3, 0 }, circle.edges);
            Assert.True((circle.nodes[1].pos - new Vector2(-1, 0)).magnitude < 1e-4f);

            // A 2 by 1 rectangle centred on the origin: node 0 at the top left, node 2 at the
            // bottom right, four edges giving eight indices.
            var rect = ShapeGeneration.CreateRectangular(2, 1);
            Assert.Equal(new Vector2(-1, 0.5f), rect.nodes[0].pos);
            Assert.Equal(new Vector2(1, -0.5f), rect.nodes[2].pos);
            Assert.Equal(8, rect.edges.Count);

            // The outer node lies 0.75 from the centre and node 3 at it; the fourth edge, entries
            // 6 and 7, joins node 3 to node 0.
            var shell = ShapeGeneration.CreateShell(4);
            Assert.Equal(0.75f, shell.nodes[0].pos.magnitude, 4);
            Assert.Equal(0f, shell.nodes[3].pos.magnitude, 4);
            Assert.Equal(new List<int> { 3, 0 }, shell.edges.GetRange(6, 2));

            // Two cap edges plus two open chains of 19 edges.
            var spiral = ShapeGeneration.CreateSpiral(2, 10);
            // Two cap edges plus two chains of 19 make 2 + 38 = 40 edges, so 80 entries in the
            // edge list.
            Assert.Equal(40, spiral.nodes.Count);
            // In the angle loop below, i / 2 is integer division: nodes 0 and 1 share 0°, 2 and 3
            // share 36°, up to 18 and 19 at 324°.
            Assert.Equal(2 * 40, spiral.edges.Count);
            // Each ring's first ten nodes step by 36 degrees (inner and outer nodes alternate).
            for (int i = 0; i < 20; i++)
                Assert.True(Vector3.Angle(Quaternion.Euler(0, 0, i / 2 * 36f) * Vector2.right, spiral.nodes[i].pos) < 0.1f);

            // Five points give 10 nodes and 10 edges, 20 entries; node 1 lies at the 0.5 radius
            // and the first edge joins nodes 0 and 9.
            var star = ShapeGeneration.CreateStar(0.5f, 5);
            Assert.Equal(10, star.nodes.Count);
            Assert.Equal(20, star.edges.Count);
            Assert.Equal(0.5f, star.nodes[1].pos.magnitude, 4);
            Assert.Equal(new List<int> { 0, 9 }, star.edges.GetRange(0, 2));

            // The object is active at the given position; its length is four chords of √2, the
            // distance between unit-circle points 90° apart.
            var shapeObject = ShapeGeneration.CreateShapeObject(new Vector2(1, 2), circle);
            Assert.True(shapeObject.activeInHierarchy);
            Assert.Equal(new Vector3(1, 2, 0), shapeObject.transform.position);
            Assert.Equal(4 * (float)Math.Sqrt(2), shapeObject.GetComponent<ShapeBehaviour>().GetLength(), 3);
        });
    }

    [Fact]
    public void LevelListsAreOneBasedAndChapterListsMapAndClampLevels()
    {
        Isolated.Run(() =>
        {
            // Register makes the level and chapter lists available without opening a scene.
            Game.Register();
            var levels = CustomSceneManager.LevelList(TornevelData.PackIdJourney);
            Assert.Equal(10, levels.NumberOfLevels);
            // GetLevelInfo is one-based: level 3 is levels[2].
            var third = levels.GetLevelInfo(3);
            Assert.Same(levels.levels[2], third);
            // The changed levelNo does not stick: the next lookup reads 3 again on the same
            // LevelData object, so each lookup sets the number from the index.
            third.LevelData.levelNo = 99;
            Assert.Equal(3, levels.GetLevelInfo(3).LevelData.levelNo);
            Assert.Same(third.LevelData, levels.GetLevelInfo(3).LevelData);
            // Levels 0 and 11 return null; level 11 is logged as index 10, its zero-based index.
            Assert.Null(levels.GetLevelInfo(0));
            Assert.Null(levels.GetLevelInfo(11));
            Assert.True(Game.Logged("Index out of bounds! Level Idx10"));
            Assert.Equal(0, CustomSceneManager.LevelList(TornevelData.PackIdExpert).NumberOfLevels);

            var chapters = CustomSceneManager.ChapterList(TornevelData.PackIdJourney);
            // Chapter 0 holds levels 1 to 5 and chapter 1 levels 6 to 10; a level past the end
            // maps to the last chapter.
            Assert.Equal(0, chapters.GetChapterWithLevelNo(5).chapterIdx);
            Assert.Equal(1, chapters.GetChapterWithLevelNo(6).chapterIdx);
            Assert.Equal(1, chapters.GetChapterWithLevelNo(99).chapterIdx);
            var second = chapters.GetChapterWithChapterIdx(1);
            Assert.Equal(5, second.NumberOfLevels);
            // The completed count stays between 0 and 5: 3 gives 0, 8 gives 2, 99 gives 5.
            Assert.Equal(0, second.GetNumberOfCompletedLevels(3));
            Assert.Equal(2, second.GetNumberOfCompletedLevels(8));
            Assert.Equal(5, second.GetNumberOfCompletedLevels(99));
            Assert.False(second.IsChapterComplete(9));
            Assert.True(second.IsChapterComplete(10));
        });
    }

    [Fact]
    public void LocalizerFillsParametersInOrderMarksMissingIdsAndFallsBackToEnglish()
    {
        Isolated.Run(() =>
        {
            Game.Register();
            // Parameters replace %s in order and a surplus one is ignored; with none, %s is left
            // as written.
            Assert.Equal("I burned level 7! Can you?", Localizer.GetText("SHARE", "7", "8"));
            Assert.Equal("I burned level %s! Can you?", Localizer.GetText("SHARE"));
            // An unknown id comes back prefixed with [W].
            Assert.Equal("[W]NO_SUCH_TEXT", Localizer.GetText("NO_SUCH_TEXT"));
            // A language without its own column falls back to English.
            Assert.Equal(Localizer.English, Localizer.GetLanguageCode(SystemLanguage.Dutch));
            Assert.Equal(Localizer.Portuguese, Localizer.GetLanguageCode(SystemLanguage.Portuguese));
            // The language is read from TornevelData.LanguageCode at each lookup.
            TornevelData.LanguageCode = Localizer.GetLanguageCode(SystemLanguage.Turkish);
            Assert.Equal("7. seviyeyi yaktım! Sen de yakabilir misin?", Localizer.GetText("SHARE", "7"));

            // Cells: '-' is a line break, '*' a comma.
            Localizer.Instance.textAsset = new TextAsset("id,en,tr\nPAIR,%s-then %s* done,x\n");
            // Load re-reads the table from the replaced asset; its header row names the columns
            // id, en and tr.
            Localizer.Load();
            TornevelData.LanguageCode = Localizer.English;
            Assert.Equal("a\nthen b, done", Localizer.GetText("PAIR", "a", "b"));
        });
    }

    [Fact]
    public void ChapterGiftsComeInOrderWithPackGiftsFirstOutsideTheJourney()
    {
        Isolated.Run(() =>
        {
            Game.Register();
            var gifts = ChapterGiftManager.Instance;
            // In the journey pack level 6 yields a theme gift and level 5 none.
            CustomSceneManager.CurrentLevel = 6;
            Assert.Equal(ChapterGift.Type.Theme, gifts.GetNextGift().type);
            CustomSceneManager.CurrentLevel = 5;
            Assert.Null(gifts.GetNextGift());

            // Outside the journey the pack gift comes first; once the pack is unlocked the theme
            // follows, and unlocking that theme leaves nothing.
            CustomSceneManager.CurrentPack = TornevelData.PackIdExpert;
            Assert.Equal(ChapterGift.Type.Pack, gifts.GetNextGift().type);
            TornevelData.UnlockPack(TornevelData.PackIdExpert);
            Assert.Equal(ChapterGift.Type.Theme, gifts.GetNextGift().type);
            TornevelData.UnlockTheme(gifts.GetNextGift().themeId);
            Assert.Null(gifts.GetNextGift());
        });
    }

    [Fact]
    public void SingletonsKeepOneInstanceAcrossScenesAndComeBackWhenDestroyed()
    {
        Isolated.Run(() =>
        {
            Game.Start("PackMenu");
            var first = VibrationManager.Instance;
            // A second component added later is destroyed within a frame or two, leaving the first
            // as Instance and the only one.
            var second = new GameObject("Second").AddComponent<VibrationManager>();
            Assert.Same(first, VibrationManager.Instance);
            Game.Wait(0.05f);
            Assert.True(second == null);
            Assert.Equal(1, Game.Count<VibrationManager>());

            // Reloading the scene keeps the first instance alive; destroying it lets Instance
            // provide a new one.
            Game.Do("scene PackMenu");
            Assert.True(first != null);
            Object.Destroy(first.gameObject);
            Game.Wait(0.05f);
            Assert.NotNull(VibrationManager.Instance);
            Assert.NotSame(first, VibrationManager.Instance);

            // From Resources, and only when it is there; never made up when it must be in the scene.
            Assert.Equal("SoundManager(Clone)", SoundManager.Instance.name);
            // The particle controller is not created when absent: Instance is null and the reason
            // is logged.
            Assert.Null(ParticleController.Instance);
            Assert.True(Game.Logged("no ParticleController in the scene"));
        });
    }
}
