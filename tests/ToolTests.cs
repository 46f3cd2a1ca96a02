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
            G.Start("Challenge");
            var levels = Object.FindObjectOfType<Challenge>().levelList;
            for (int n = 1; n <= levels.NumberOfLevels; n++)
            {
                var container = G.Find("LevelContainer");
                G.Wait(0.6f);
                var data = levels.GetLevelInfo(n).LevelData;
                // Played as its hints show it: handles first, then the taps in their time.
                DalEvent<Hint.EventShow>.Fire();
                foreach (var h in data.handles)
                {
                    var to = h.type == ShapeTransformController.Type.Translate ? h.requiredPos + h.position - data.shapes[h.shape].position : h.position;
                    G.Do(Drag(h.position, to));
                }
                foreach (var hint in data.hints)
                {
                    G.Wait(hint.delay + 0.1f);
                    G.Tap(hint.position.x, hint.position.y);
                }
                G.WaitFor(() => container == null || G.Logged("GameOver"), 10, "level " + n + " to be cleared");
                Assert.False(G.Logged("GameOver"), "game over on level " + n);
            }
            G.WaitFor(() => G.Logged("Challenge Completed!"), 2, "the end of the challenge");
        });
    }

    static string Drag(Vector2 from, Vector2 to)
    {
        return System.FormattableString.Invariant($"drag {from.x} {from.y} {to.x} {to.y} 3");
    }

    [Fact]
    public void ShowcaseLaysOutTheLevelsInARowAndTheCinematicZoomsOutThenSolves()
    {
        Isolated.Run(() =>
        {
            G.Start("LevelShowcase");
            Assert.Equal(new Vector3(-27.5f, 0, 0), G.Find("Level1").transform.position);
            Assert.Equal(new Vector3(22f, 0, 0), G.Find("Level10").transform.position);
            Assert.Equal("10", G.Find("Level10").GetComponentInChildren<UnityEngine.UI.Text>().text);

            G.Do("scene CinematicFadeIn");
            Assert.True(G.Count<Hint>() >= 121);
            var cam = Camera.main;
            float size = cam.orthographicSize;
            G.Do("key Space");
            G.Wait(1);
            Assert.True(cam.orthographicSize > size);
            Assert.Equal(0, ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default).GetNumberOfBurningPoints());
            Assert.All(Object.FindObjectsOfType<Hint>(), h => Assert.False(h.hintBorder.activeSelf));
            G.Do("key Space");
            G.Wait(0.2f);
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
            var previous = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(folder);
            try
            {
                G.Start("ScreenShotAutomatic");
                G.Do("key Space");
                G.Wait(1);
                var levels = Object.FindObjectOfType<ScreenShotAutomatic>().levelList.NumberOfLevels;
                Assert.Equal(levels, Directory.GetFiles(folder, "level_*.png").Length);
                Assert.True(File.Exists(Path.Combine(folder, "level_" + levels + ".png")));
                Assert.Equal(levels, G.Log.Count(line => line == "Capture"));
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
            }
        });
    }
}
