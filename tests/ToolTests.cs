/*
 * Runs each level tool's scene in an isolated game and checks its outcome. Challenge is played
 * through level by level, driven by each level's own handle and hint data. The tests also check
 * LevelShowcase's positions and labels and CinematicFadeIn's zoom-out and mass ignition on Space.
 * ScreenShotAutomatic must leave one PNG file and one Capture log line per level.
 */
using System.IO;
using System.Linq;
using Pelnelin;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;

/// <summary>
/// The level tools: Challenge, LevelShowcase, CinematicFadeIn, ScreenShotAutomatic.
/// </summary>
public class ToolTests
{
    [Fact]
    public void ChallengePlaysEveryLevelInARow()
    {
        Isolated.Run(() =>
        {
            Game.Start("Challenge");
            var levels = Object.FindObjectOfType<Challenge>().levelList;
            for (int n = 1; n <= levels.NumberOfLevels; n++)
            {
                // The container is taken before play so that the wait below can see it destroyed,
                // which Unity reports as null, once the level clears.
                var container = Game.Find("LevelContainer");
                Game.Wait(0.6f);
                var data = levels.GetLevelInfo(n).LevelData;
                // Played as its hints show it: handles first, then the taps in their time.
                DalEvent<Hint.EventShow>.Fire();
                foreach (var h in data.handles)
                {
                    // Translate handles are dragged by the offset between the shape's required and
                    // current positions. For example, a handle at (1,0) on a shape at (0,0) with
                    // requiredPos (2,1) goes to (3,1). Other handle types are dragged from and to
                    // the same point.
                    var to = h.type == ShapeTransformController.Type.Translate ? h.requiredPos + h.position - data.shapes[h.shape].position : h.position;
                    Game.Do(Drag(h.position, to));
                }
                foreach (var hint in data.hints)
                {
                    // Each hint's delay is waited out with a 0.1 s margin before its tap.
                    Game.Wait(hint.delay + 0.1f);
                    Game.Tap(hint.position.x, hint.position.y);
                }
                // A logged GameOver also ends the ten-second wait, so a failure is reported with
                // its level number instead of a timeout.
                Game.WaitFor(() => container == null || Game.Logged("GameOver"), 10, "level " + n + " to be cleared");
                Assert.False(Game.Logged("GameOver"), "game over on level " + n);
            }
            Game.WaitFor(() => Game.Logged("Challenge Completed!"), 2, "the end of the challenge");
        });
    }

    static string Drag(Vector2 from, Vector2 to)
    {
        // Invariant formatting keeps dots in the coordinates whatever the culture, so the command
        // parses the same everywhere.
        return System.FormattableString.Invariant($"drag {from.x} {from.y} {to.x} {to.y} 3");
    }

    [Fact]
    public void ShowcaseLaysOutTheLevelsInARowAndTheCinematicZoomsOutThenSolves()
    {
        Isolated.Run(() =>
        {
            Game.Start("LevelShowcase");
            // Level1 at x = -27.5 and Level10 at x = 22 mean a spacing of 5.5 between levels:
            // -27.5 + 9 × 5.5 = 22.
            Assert.Equal(new Vector3(-27.5f, 0, 0), Game.Find("Level1").transform.position);
            Assert.Equal(new Vector3(22f, 0, 0), Game.Find("Level10").transform.position);
            Assert.Equal("10", Game.Find("Level10").GetComponentInChildren<UnityEngine.UI.Text>().text);

            Game.Do("scene CinematicFadeIn");
            // At least 121 hints and a Level121 object show that the cinematic scene lays out 121
            // or more levels.
            Assert.True(Game.Count<Hint>() >= 121);
            Assert.NotNull(Game.Find("Level121"));
            var cam = Camera.main;
            float size = cam.orthographicSize;
            Game.Do("key Space");
            Game.Wait(1);
            // The first Space only zooms out. Nothing burns yet, and every hint border stays
            // hidden.
            Assert.True(cam.orthographicSize > size);
            Assert.Equal(0, ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default).GetNumberOfBurningPoints());
            Assert.All(Object.FindObjectsOfType<Hint>(), h => Assert.False(h.hintBorder.activeSelf));
            Game.Do("key Space");
            Game.Wait(0.2f);
            // Every level's first hint is tapped at once: two fronts each.
            Assert.True(ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default).GetNumberOfBurningPoints() >= 2 * 121);
        });
    }

    [Fact]
    public void ScreenshotsAreTakenOneALevel()
    {
        Isolated.Run(() =>
        {
            var folder = Application.persistentDataPath;
            Game.Start("ScreenShotAutomatic");
            Game.Do("key Space");
            Game.Wait(1);
            var levelCount = Object.FindObjectOfType<ScreenShotAutomatic>().levelList.NumberOfLevels;
            // The file count matches the level count, and a file named with that count exists, so
            // numbering runs from one level to the last.
            Assert.Equal(levelCount, Directory.GetFiles(folder, "level_*.png").Length);
            Assert.True(File.Exists(Path.Combine(folder, "level_" + levelCount + ".png")));
            Assert.Equal(levelCount, Game.Log.Count(line => line == "Capture"));
        });
    }
}
