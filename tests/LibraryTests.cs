/*
 * Builds UI pieces in code the way their prefabs would be, then drives them through Game's frame
 * loop inside Isolated.Run. Each test therefore starts from a fresh load with its own save path.
 * The two static flags are set only by wrapper coroutines once the awaited library coroutine has
 * finished, and they start false in each test because the class is loaded again. Every assertion
 * reads back object state, texts, the log or audio sources after waits counted in game seconds.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;

/// <summary>
/// Pieces no scene of the host holds, built here as their prefabs would be, and the sound and
/// feedback rules.
/// </summary>
public class LibraryTests
{
    /// <summary>
    /// Set only by Sequence after GiveDiamonds returns; it stays false while any stage of the popup
    /// sequence is still running.
    /// </summary>
    static bool sequenceDone;
    /// <summary>
    /// Set only by BurnToTheEnd once Burn(duration) has finished.
    /// </summary>
    static bool burnDone;

    /// <summary>
    /// Makes a named child for a UI component; the name is what Game.Find, Game.Text and Game.Click
    /// later look up.
    /// </summary>
    static T Part<T>(GameObject parent, string name) where T : Component
    {
        // The RectTransform is given at creation so the UI component added below lays out in its
        // parent's rect.
        var go = new GameObject(name, typeof(RectTransform));
        // Passing false keeps the child's local position, rotation and scale rather than its world
        // ones.
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    static GameObject InGameFreeHint()
    {
        // Built inactive so that Unity defers Awake and OnEnable until every field below is
        // assigned.
        var go = new GameObject("InGameFreeHint");
        go.SetActive(false);
        go.AddComponent<Popup>();
        var popup = go.AddComponent<InGameFreeHintPopup>();
        // An Image carries the Button so the click reaches a graphic; the child name WatchButton
        // is what the test clicks.
        popup.button = Part<Image>(go, "WatchButton").gameObject.AddComponent<Button>();
        popup.bar = Part<Image>(go, "Bar");
        popup.backgroundImage = Part<Image>(go, "Background");
        popup.countdownText = Part<Text>(go, "Countdown");
        // Activation comes last, after button, bar, background and countdown are all in place.
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Yielding the nested routine makes the wrapper wait for its whole run before raising the
    /// flag.
    /// </summary>
    static IEnumerator Sequence(DiamondsPopup popup)
    {
        yield return popup.GiveDiamonds(true);
        sequenceDone = true;
    }

    static IEnumerator BurnToTheEnd(ImageBurner burner, float duration)
    {
        yield return burner.Burn(duration);
        burnDone = true;
    }

    [Fact]
    public void FreeHintPopupsGrantAndRemoveThemselves()
    {
        Isolated.Run(() =>
        {
            // Opening journey level 1 makes the hint rewards below apply to that level.
            Game.Start("Game", 1);
            var free = new GameObject("FreeHint");
            free.AddComponent<Popup>();
            var freeHint = free.AddComponent<FreeHintPopup>();
            freeHint.hintText = Part<TextMeshProUGUI>(free, "FreeHintText");
            // On a fresh save the total after granting three hints is three, and the message is
            // written into the text child.
            freeHint.Setup(3);
            Assert.Equal("You got 3 free hints!", freeHint.hintText.text);
            Assert.Equal(3, TornevelData.NumberOfHints);

            var offer = InGameFreeHint();
            // Slightly over one second passes, so one whole-second step of the countdown is surely
            // behind us.
            Game.Wait(1.05f);
            Assert.Equal("4", Game.Text("Countdown"));
            // Watching brings up the reward screen, whose GiveRewardButton unlocks the level's
            // hint, marks the rewarded gift as used and activates the Hint.
            Game.Click("WatchButton");
            Game.Click("GiveRewardButton");
            Assert.True(TornevelData.IsHintUnlocked(TornevelData.PackIdJourney, 1));
            Assert.True(InGameFreeHintPopup.userUsedARewardedGift);
            Assert.True(Object.FindObjectOfType<Hint>().Active);
            // The offer destroys itself within 0.3 s; a destroyed Unity object compares equal to
            // null, hence == rather than Assert.Null.
            Game.Wait(0.3f);
            Assert.True(offer == null);

            // No rewarded ad ready: an interstitial, and the hint all the same; unwatched, it ends.
            MaxSDKManager.Instance.ShowRewarded(watched => { });
            TornevelData.UnlockHint(TornevelData.PackIdJourney, 1);
            // Moving to level 2 means the unlock checked below can only come from this second
            // offer.
            CustomSceneManager.CurrentLevel = 2;
            InGameFreeHint();
            Game.Click("WatchButton");
            Assert.True(Game.Exists("FakeInter(Clone)"));
            Assert.True(TornevelData.IsHintUnlocked(TornevelData.PackIdJourney, 2));
            // A third offer is left alone; 5.3 s is past its countdown, and by then it and the
            // FreeHint popup built first are both gone.
            offer = InGameFreeHint();
            Game.Wait(5.3f);
            Assert.True(offer == null && free == null);
        });
    }

    [Fact]
    public void DiamondsPopupShowsTheLevelDiamondsThenTheChaptersOnes()
    {
        Isolated.Run(() =>
        {
            Game.Start("Game", 1);
            var go = new GameObject("DiamondsPopup");
            var popup = go.AddComponent<DiamondsPopup>();
            // Both containers start inactive; the sequence activates the level one first and the
            // chapter one only after the level diamonds have scaled back to zero.
            popup.levelCompleteContainer = new GameObject("LevelDiamonds");
            popup.chapterCompleteContainer = new GameObject("ChapterDiamonds");
            popup.levelCompleteContainer.SetActive(false);
            popup.chapterCompleteContainer.SetActive(false);
            popup.levelCompletedText = Part<TextMeshProUGUI>(go, "LevelText");
            popup.chapterCompletedText = Part<TextMeshProUGUI>(go, "ChapterText");
            popup.levelCompletedDiamonds = new[] { Part<Image>(go, "L1").rectTransform, Part<Image>(go, "L2").rectTransform };
            popup.chapterCompletedDiamonds = new[] { Part<Image>(go, "C1").rectTransform, Part<Image>(go, "C2").rectTransform };
            // Running Sequence on the popup itself ties the coroutine to that object's life.
            popup.StartCoroutine(Sequence(popup));

            // A diamond scaled past 1.05 shows its pop is under way; each timeout bounds one stage
            // in game seconds.
            Game.WaitFor(() => popup.levelCompletedDiamonds[1].localScale.x > 1.05f, 1.5f, "the level diamonds");
            Assert.True(popup.levelCompleteContainer.activeSelf);
            Assert.False(popup.chapterCompleteContainer.activeSelf);
            Game.WaitFor(() => popup.chapterCompleteContainer.activeSelf, 1, "the chapter diamonds");
            Assert.Equal(Vector3.zero, popup.levelCompletedDiamonds[0].localScale);
            Game.WaitFor(() => popup.chapterCompletedDiamonds[1].localScale.x > 1.05f, 1, "the chapter diamonds");
            // The chapter diamonds have popped but the coroutine has not returned yet, so its end
            // is a separate stage awaited below.
            Assert.False(sequenceDone);
            Game.WaitFor(() => sequenceDone, 1, "the end of the sequence");
        });
    }

    [Fact]
    public void ImageBurnerSpraysAlongTheOpaqueRowsAndDrainsTheFill()
    {
        Isolated.Run(() =>
        {
            Game.Start("Game", 1);
            // Rows 20 to 39 form an opaque white band across the 64 by 64 texture; every other
            // pixel keeps default(Color), transparent black.
            var texture = new Texture2D(64, 64);
            var pixels = new Color[64 * 64];
            for (int y = 20; y < 40; y++)
                for (int x = 0; x < 64; x++)
                    pixels[y * 64 + x] = Color.white;
            texture.SetPixels(pixels);
            // A world-space canvas gives the image world corners to compare the particle position
            // against.
            var canvas = new GameObject("BurnCanvas").AddComponent<Canvas>();
            canvas.renderMode = RenderMode.WorldSpace;
            var image = Part<Image>(canvas.gameObject, "Burnt");
            // A zero pivot puts texture row 0 at the bottom of the image rect.
            image.sprite = Sprite.Create(texture, new Rect(0, 0, 64, 64), Vector2.zero);
            var burner = image.gameObject.AddComponent<ImageBurner>();
            var fire = ParticleController.Instance.burningParticleSystem;

            // The immediate Burn emits at once, so particleCount is positive without stepping
            // frames.
            burner.Burn();
            int sprayed = fire.particleCount;
            Assert.True(sprayed > 0);
            // The last cell sprayed is on the top emitting row: 40 of 64, one above the opaque rows.
            var corners = new Vector3[4];
            image.rectTransform.GetWorldCorners(corners);
            // corners[0] is the bottom-left and corners[2] the top-right, so bottom plus height ×
            // 40 / 64 is the y of row 40; 3 decimals of tolerance.
            Assert.Equal(corners[0].y + (corners[2].y - corners[0].y) * 40 / 64, fire.transform.position.y, 3);
            // Ten passes over the 22 emitting rows, each waiting 2 s / 22.
            burner.StartCoroutine(BurnToTheEnd(burner, 2f));
            Game.Wait(0.05f);
            // Within 0.05 s the fill has begun to drain; at 0.55 s the coroutine is still running,
            // by 1.55 s it has ended with fillAmount 0.
            Assert.True(image.fillAmount < 1);
            Game.Wait(0.5f);
            Assert.False(burnDone);
            Game.Wait(1f);
            Assert.True(burnDone);
            Assert.Equal(0, image.fillAmount);
            // Reset brings the fill back to full.
            burner.Reset();
            Assert.Equal(1, image.fillAmount);
        });
    }

    [Fact]
    public void SoundsFollowTheFireAndTheSoundSetting()
    {
        Isolated.Run(() =>
        {
            // Progress is written before Start so that the launch reads it and opens level 3.
            TornevelData.UnlockLevel(TornevelData.PackIdJourney, 5);
            Game.Start("Game", 3);
            var fireSound = Game.Find<AudioSource>("FireSound");
            Assert.False(fireSound.isPlaying);
            // Tapping the first hint's position sets the level alight; the fire sound is playing
            // within 0.1 s.
            Game.TapHint(0);
            Game.Wait(0.1f);
            Assert.True(fireSound.isPlaying);
            // Each explosion plays higher; the effects end themselves after two seconds.
            Game.WaitFor(() => Game.Count<ExplotionSoundEffect>() >= 3, 6, "three sound effects");
            Game.Wait(0.05f);
            var pitches = System.Array.ConvertAll(Object.FindObjectsOfType<ExplotionSoundEffect>(), e => e.GetComponent<AudioSource>().pitch);
            // More than two effects and a top pitch above 1.15 show the pitch rising with each
            // explosion.
            Assert.True(pitches.Length > 2 && System.Linq.Enumerable.Max(pitches) > 1.15f);
            Game.WaitFor(() => Game.Shapes().Length == 0, 5, "the level to burn");
            // Once no shape is left the fire sound has stopped within 0.6 s, and two more seconds
            // let every explosion effect remove itself.
            Game.Wait(0.6f);
            Assert.False(fireSound.isPlaying);
            Game.Wait(2);
            Assert.Equal(0, Game.Count<ExplotionSoundEffect>());

            // SoundOn is read when PlaySuccess is called, so toggling it changes the very next
            // call.
            TornevelData.SoundOn = false;
            SoundManager.Instance.PlaySuccess();
            Assert.False(SoundManager.Instance.GetComponent<AudioSource>().isPlaying);
            TornevelData.SoundOn = true;
            SoundManager.Instance.PlaySuccess();
            Assert.True(SoundManager.Instance.GetComponent<AudioSource>().isPlaying);

            TornevelData.VibrationOn = false;
            VibrationManager.Instance.TriggerSuccess();
            // With vibration off no line containing the success text reaches the collected log.
            Assert.False(Game.Logged("Vibration: success"));

            // The level button click outlives the menu for two seconds.
            Game.WaitFor(() => !CustomSceneManager.TransitionFlag, 3, "the next level");
            Game.Do("scene LevelMenu");
            Game.Click("1");
            var click = Game.Find<AudioSource>("LevelButtonSound");
            Assert.True(click.isPlaying);
            Game.WaitFor(() => Game.Scene == "Game", 3, "the Game scene");
            // The click sound is still alive after the Game scene has loaded and is destroyed
            // about two seconds later.
            Assert.True(click != null);
            Game.Wait(2);
            Assert.True(click == null);
        });
    }

    [Fact]
    public void DiamondButtonShakesUntilTheCountChangesAndPunchesBack()
    {
        Isolated.Run(() =>
        {
            Game.Start();
            var button = Game.Find("DiamondButton").transform;
            // Firing the event starts a shake still running after a second; only a change of
            // NumberOfDiamonds stops it and returns the rotation to identity.
            DiamondMenuButton.NotEnoughDiamondsEvent.Fire();
            Game.Wait(0.05f);
            Assert.NotEqual(Quaternion.identity, button.rotation);
            Game.Wait(1);
            Assert.NotEqual(Quaternion.identity, button.rotation);
            TornevelData.NumberOfDiamonds = 5;
            Game.Wait(0.05f);
            Assert.Equal(Quaternion.identity, button.rotation);

            DiamondMenuButton.PunchDiamondButton.Fire();
            Game.Wait(0.05f);
            Assert.NotEqual(Vector3.one, button.localScale);
            // A second punch while the first is running still ends at scale exactly one after 0.3
            // s, so overlapping punches leave no lasting enlargement.
            DiamondMenuButton.PunchDiamondButton.Fire();
            Game.Wait(0.3f);
            Assert.Equal(Vector3.one, button.localScale);
        });
    }
}
