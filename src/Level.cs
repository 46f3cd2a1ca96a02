using System.Collections;
using Pelnelin;
using UnityEngine;

/// <summary>
/// Builds the current level in the Game scene, watches it until every shape burnt (complete) or
/// nothing can burn any more (game over), then saves, reports and moves on.
/// </summary>
public class Level : MonoBehaviour
{
    public class EventComplete : DalEvent<EventComplete>
    {
    }

    public class EventGameOver : DalEvent<EventGameOver>
    {
    }

    const float SolverHandleSpeed = 3f;

    /// <summary>
    /// World rectangle the main camera shows; move handles stay inside it.
    /// </summary>
    public static Rect LevelBoundRect
    {
        get
        {
            var cam = Camera.main;
            float height = cam.orthographicSize * 2;
            float width = height * cam.aspect;
            return new Rect(cam.transform.position.x - width / 2, cam.transform.position.y - height / 2, width, height);
        }
    }

    public FireManager fireManager;

    ShapeGroup shapeGroup;
    string pack;
    int levelNo;
    float startTime;

    void Awake()
    {
        pack = CustomSceneManager.CurrentPack;
        levelNo = CustomSceneManager.CurrentLevel;

        Instantiate(GameThemeManager.Theme.particleControllerPrefab);
        SoundEffectController.ResetCounter();
        shapeGroup = ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default);

        var info = CustomSceneManager.LevelList(pack).GetLevelInfo(levelNo);
        // A number past the pack's last level (the solver's run goes on to 600) builds nothing and
        // must not count as completed.
        if (info == null)
        {
            enabled = false;
            return;
        }
        LevelDeserializer.DeserializeLevelParented(info.LevelData, transform);
        foreach (var prefab in info.extraPrefabs)
            Instantiate(prefab);

        fireManager.numberOfFires = info.LevelData.numberOfFires;
    }

    IEnumerator Start()
    {
        startTime = Time.time;
        FirebaseSDKManager.EventLevelStart();
        GameAnalyticsWrapper.SendLevelStart();
        if (pack == TornevelData.PackIdJourney)
        {
            if (levelNo == 1)
                FirebaseSDKManager.LevelStart1();
            else if (levelNo == 2)
                FirebaseSDKManager.LevelStart2();
        }

        // Same rules as Challenge.TrackGameState.
        yield return null;
        while (this != null && enabled)
        {
            if (!shapeGroup.AnyPoints() && !CustomSceneManager.TransitionFlag)
            {
                StartCoroutine(Complete());
                yield break;
            }

            bool gameOver1 = !shapeGroup.AnyBurningPoints() &&
                             shapeGroup.FireManager.numberOfFires == 0 &&
                             Explosion.NumberOfExplotion == 0;
            bool gameOver2 = !shapeGroup.AnyBurningPoints() &&
                             Explosion.NumberOfExplotion == 0 &&
                             shapeGroup.GetNumberOfShapes() == shapeGroup.GetNumberOfNonFlammableShapes();
            if ((gameOver1 || gameOver2) && !CustomSceneManager.TransitionFlag)
            {
                StartCoroutine(GameOver());
                yield break;
            }
            yield return null;
        }
    }

    IEnumerator Complete()
    {
        bool newLevel = TornevelData.UnlockLevel(pack, levelNo + 1);
        if (newLevel)
            TornevelData.NumberOfCompletedLevels++;
        DalDataManager.Save();

        FirebaseSDKManager.EventLevelComplete(Time.time - startTime);
        GameAnalyticsWrapper.SendLevelComplete();

        var messages = DalEvent<EventComplete>.Fire();
        // The solver opens the next level itself.
        if (LevelSolver.solverActive)
            yield break;
        yield return messages;

        ShowInterstitial();
        CustomSceneManager.Instance.ShowLevelNoTransition(
            newLevel ? LevelTransition.Type.NewLevelComplete : LevelTransition.Type.LevelComplete, levelNo);

        // After the pack's last level the level menu opens; CurrentLevel moves past the finished
        // level either way, since the share text counts back one from it.
        string nextScene = levelNo >= CustomSceneManager.LevelList(pack).NumberOfLevels ? "LevelMenu" : "Game";
        CustomSceneManager.DoTransition(new TransitionInfo(TransitionInfo.Direction.LeftToRight, "Game", nextScene, levelNo + 1, pack));
    }

    IEnumerator GameOver()
    {
        var handlers = DalEvent<EventGameOver>.Fire();
        if (LevelSolver.solverActive)
            yield break;
        yield return handlers;
        yield return new WaitForSeconds(0.5f);

        ShowInterstitial();
        CustomSceneManager.DoTransition(new TransitionInfo(TransitionInfo.Direction.RightToLeft, "Game", "Game", levelNo, pack));
    }

    void ShowInterstitial()
    {
        if (!TornevelData.AdsRemoved && GameState.IsInterTime() && MaxSDKManager.Instance.IsInterReady())
        {
            MaxSDKManager.Instance.ShowInter();
            AnalyticsWrapper.SendInterstitial();
            FirebaseSDKManager.EventInter();
        }
    }

    /// <summary>
    /// The solver only taps hints, so while it runs the shown handle hints are played here the
    /// way a player holds a handle: moved towards the target, or turned and grown by the
    /// handle's own rates, until the hint snaps the shape into place.
    /// </summary>
    void FixedUpdate()
    {
        if (!LevelSolver.solverActive || LevelSolver.solverWait)
            return;

        float dt = Time.fixedDeltaTime;
        foreach (var hint in FindObjectsOfType<ShapeTransformControllerHint>())
        {
            var controller = hint.shapeTransformController;
            if (controller == null || !hint.hintObject.activeSelf)
                continue;
            var shape = controller.shapeTransform;
            switch (controller.type)
            {
                case ShapeTransformController.Type.Translate:
                    Vector2 handle = controller.transform.position;
                    var target = hint.requiredPos + (handle - (Vector2)shape.position);
                    Vector3 move = Vector2.MoveTowards(handle, target, SolverHandleSpeed * dt) - handle;
                    controller.transform.position += move;
                    shape.position += move;
                    break;
                case ShapeTransformController.Type.Rotate:
                    shape.rotation = Quaternion.Euler(0, 0, shape.rotation.eulerAngles.z - 30f * dt);
                    break;
                case ShapeTransformController.Type.Scale:
                    float scale = shape.localScale.x + 0.5f * dt;
                    shape.localScale = new Vector3(scale, scale, 1);
                    break;
            }
        }
    }
}
