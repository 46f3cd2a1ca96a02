/*
 * xUnit tests that play levels of the Game scene through the Game helper, each inside
 * Isolated.Run. A test starts a level, feeds it simulated taps, mouse presses and waits, and then
 * checks the fire count, line lengths, burning points, explosions, unlocked levels and scene
 * transitions. Static state that a test changes, such as a registered transition coroutine or
 * GameState.pauseCounter, is set back within the same test.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;

/// <summary>
/// The burning rules: what a tap lights, how fire runs, what an explosion reaches, when a level is
/// lost.
/// </summary>
public class BurnTests
{
    /// <summary>
    /// Yields a one-second wait. The first test registers it on TransitionOutEvent before starting
    /// a transition, so the transition is still running at the tap that is expected to be ignored.
    /// </summary>
    static IEnumerator HoldTransition(TransitionInfo info)
    {
        yield return new WaitForSeconds(1);
    }

    [Fact]
    public void TapsLightOnlyFlammableLinesWithinReachAndNotOnUiOrDuringATransition()
    {
        Isolated.Run(() =>
        {
            Game.Start("Game", 3);
            // Single throws unless exactly one shape of level 3 lies below y = -1, so a change to
            // the level's layout fails here.
            var bottom = Game.Shapes().Single(s => s.transform.position.y < -1);

            // Beside the non-flammable square, and just out of reach of the bottom one.
            Game.Tap(0.5f, 0.2f);
            // The tap at -2.21 here and the one at -2.19 further down fall on either side of the
            // edge of the bottom line's reach; the first must light nothing and the second must
            // light the line.
            Game.Tap(0, -2.21f);
            // The later tap that lights a line brings Fires from 1 to 0, so a count still at 1
            // shows that neither tap lit anything.
            Assert.Equal(1, Game.Fires);

            // A press that went to a button stays with the button.
            Input.SimulateMousePosition(Camera.main.WorldToScreenPoint(new Vector3(0, -1.7f)));
            Input.SimulateMouseButton(0, true);
            // SimulateClick reports whether the button took the click. The held mouse over a world
            // point is then stepped once and released, and Fires must stay at 1.
            Assert.True(EventSystem.SimulateClick(Game.Find<Button>("HintButton")));
            Simulation.Step();
            Input.SimulateMouseButton(0, false);
            Simulation.Step();
            Assert.Equal(1, Game.Fires);
            // Removes the HintMenu clone left after the button click before the taps that follow.
            Object.Destroy(Game.Find("HintMenu(Clone)"));

            CustomSceneManager.TransitionOutEvent.RegisterCoroutine(HoldTransition);
            CustomSceneManager.DoTransition(new TransitionInfo(TransitionInfo.Direction.LeftToRight, "Game", "Game"));
            Game.Tap(0, -2.19f);
            Assert.Equal(1, Game.Fires);
            // Unregistering before the wait means only this transition is held; the 2-second limit
            // leaves room for the one-second hold.
            CustomSceneManager.TransitionOutEvent.UnregisterCoroutine(HoldTransition);
            Game.WaitFor(() => !CustomSceneManager.TransitionFlag, 2, "the transition");

            // Looked up again because the transition from Game to Game came in between, so the
            // earlier reference is not reused.
            bottom = Game.Shapes().Single(s => s.transform.position.y < -1);
            float length = bottom.GetLength();
            Game.Tap(0, -2.19f);
            Assert.Equal(0, Game.Fires);
            Game.Wait(0.1f);
            // Spending the fire drops Fires to 0, and after 0.1 s of burning the bottom line must
            // be shorter.
            Assert.True(bottom.GetLength() < length);
        });
    }

    [Fact]
    public void TapsAreIgnoredWhileAHandleIsHeld()
    {
        Isolated.Run(() =>
        {
            Game.Start("Game", 5);
            var fires = ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default).FireManager;
            Input.SimulateMousePosition(Camera.main.WorldToScreenPoint(new Vector3(1.2f, -1.5f)));
            Input.SimulateMouseButton(0, true);
            // Each change of the mouse button is followed by one Simulation.Step before
            // activeControllerNumber is checked.
            Simulation.Step();
            Assert.Equal(1, ShapeTransformController.activeControllerNumber);
            // HandleTouch is called directly with a point away from the held handle: it must
            // refuse while one controller is active and accept once the count is back to 0.
            Assert.False(fires.HandleTouch(Camera.main.WorldToScreenPoint(new Vector3(-1, 2))));
            Input.SimulateMouseButton(0, false);
            Simulation.Step();
            Assert.Equal(0, ShapeTransformController.activeControllerNumber);
            Assert.True(fires.HandleTouch(Camera.main.WorldToScreenPoint(new Vector3(-1, 2))));
        });
    }

    [Fact]
    public void FireRunsBothWaysAtItsSpeedThroughCornersAndHoldsWhilePaused()
    {
        Isolated.Run(() =>
        {
            Game.Start("Game", 1);
            var square = Game.Shapes().Single();
            Assert.Equal(6.4f, square.GetLength(), 2);
            Game.Tap(0, -0.8f);
            Game.Wait(0.5f);
            // Two fronts at 2 units a second, a fixed step behind the frame at most.
            Assert.InRange(square.GetLength(), 6.4f - 2.1f, 6.4f - 1.8f);
            Assert.Equal(2, ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default).GetNumberOfBurningPoints());

            // The pause is a counter, raised and lowered in a pair here, and the length must not
            // change at all while it is raised.
            GameState.pauseCounter++;
            float paused = square.GetLength();
            Game.Wait(0.5f);
            Assert.Equal(paused, square.GetLength());
            GameState.pauseCounter--;

            // Even at the top of the range, 4.6 left at 4 units a second takes 1.15 s, which is
            // under the 1.2 s wait, so the square must be gone and exactly one Explosion must
            // exist.
            Game.Wait(1.2f);
            Assert.True(square == null);
            Assert.Equal(1, Game.Count<Explosion>());
        });
    }

    [Fact]
    public void AnExplosionLightsTheNearestLineInReachEvenNonFlammableAndAGeneratorGrowsARing()
    {
        Isolated.Run(() =>
        {
            Game.Start("Game", 3);
            var middle = Game.Shapes().Single(s => s.nonFlammable);
            float length = middle.GetLength();
            Game.TapHint(0);
            // middle == null is tested first, so GetLength is only called on a square that still
            // exists.
            Game.WaitFor(() => middle == null || middle.GetLength() < length, 5, "the explosion to light the non-flammable square");
            Game.WaitFor(() => Game.Shapes().Length == 0, 5, "every shape to burn");
            // Burning every shape of level 3 must leave level 4 as the last unlocked level of the
            // journey pack.
            Assert.Equal(4, TornevelData.LastUnlockedLevel(TornevelData.PackIdJourney));

            Game.Do("scene Game journey_pack 4");
            Game.TapHint(0);
            Game.WaitFor(() => Game.Exists("GeneratedShape"), 3, "the generated ring");
            var ring = Game.Find("GeneratedShape").GetComponent<ShapeBehaviour>();
            Assert.Equal(30, ring.shape.nodes.Count);
            Game.Wait(0.3f);
            // The ring may already have burnt away by now; otherwise it must have grown beyond a
            // scale of 1.05.
            Assert.True(ring == null || ring.transform.localScale.x > 1.05f);
            Game.WaitFor(() => Game.Shapes().Length == 0, 6, "every shape to burn");
        });
    }

    [Fact]
    public void OnlyNonFlammableShapesLeftLoseTheLevelWithAFireInHand()
    {
        Isolated.Run(() =>
        {
            Game.Start("Game", 1);
            var level = Object.FindObjectOfType<Level>();
            Game.Shapes().Single().nonFlammable = true;
            Game.WaitFor(() => CustomSceneManager.TransitionFlag, 2, "the game over");
            Assert.Equal(1, Game.Fires);
            Game.WaitFor(() => !CustomSceneManager.TransitionFlag, 3, "the replay");
            // The replay must destroy the old Level, and the rebuilt shape must be flammable
            // again: the change to nonFlammable made at run time is not kept.
            Assert.True(level == null);
            Assert.False(Game.Shapes().Single().nonFlammable);
        });
    }
}
