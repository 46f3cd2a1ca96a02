using System.Collections;
using Pelnelin;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// What a transition does: the scene it leaves and opens, and the level and pack it opens when
/// they are given (levelNo -1 and an empty or "?" pack leave the current ones).
/// </summary>
public class TransitionInfo
{
    public enum Direction
    {
        LeftToRight,
        RightToLeft
    }

    public Direction direction;
    public string fromScene;
    public string toScene;
    public int levelNo;
    public string packName;
    public float duration = 0.5f;
    /// <summary>
    /// Set by an outgoing handler to stop the transition before the scene loads.
    /// </summary>
    public bool cancelTransition;

    public TransitionInfo(Direction direction, string fromScene, string toScene, int levelNo = -1, string packName = null)
    {
        this.direction = direction;
        this.fromScene = fromScene;
        this.toScene = toScene;
        this.levelNo = levelNo;
        this.packName = packName;
    }
}

/// <summary>
/// Scene changes with their outgoing and incoming events. The transition waits for every
/// coroutine handler of TransitionOutEvent before the scene loads, and for every handler of
/// TransitionInEvent after it.
/// </summary>
[UnitySingleton(UnitySingletonAttribute.Type.LoadedFromResources, false, "CustomSceneManager")]
public class CustomSceneManager : UnitySingleton<CustomSceneManager>
{
    public class TransitionOutEvent : DalEvent<TransitionOutEvent, TransitionInfo> { }
    public class TransitionInEvent : DalEvent<TransitionInEvent, TransitionInfo> { }

    public GameObject levelTransitionPrefab;

    public static string CurrentPack = "journey_pack";
    public static int CurrentLevel = 1;
    public static string CurrentScene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// The manager running the transition; a destroyed one reads as null, so the flag never
    /// outlives it.
    /// </summary>
    static CustomSceneManager transitionOwner;
    public static bool TransitionFlag => transitionOwner != null;

    /// <summary>
    /// A call made while another transition runs is ignored.
    /// </summary>
    public static void DoTransition(TransitionInfo info)
    {
        if (TransitionFlag)
        {
            Debug.LogWarning("Transition to " + info.toScene + " ignored: another transition is running");
            return;
        }

        transitionOwner = Instance;
        transitionOwner.StartCoroutine(Transition(info));
    }

    /// <summary>
    /// The level and pack change first, so the outgoing screens already see the level being
    /// opened (the share text counts back from it); a cancelled transition puts them back and
    /// loads nothing.
    /// </summary>
    static IEnumerator Transition(TransitionInfo info)
    {
        int previousLevel = CurrentLevel;
        string previousPack = CurrentPack;

        if (info.levelNo != -1)
            CurrentLevel = info.levelNo;
        if (!string.IsNullOrEmpty(info.packName) && info.packName != "?")
            CurrentPack = info.packName;

        yield return TransitionOutEvent.Fire(info);

        if (info.cancelTransition)
        {
            CurrentLevel = previousLevel;
            CurrentPack = previousPack;
            transitionOwner = null;
            yield break;
        }

        SceneManager.LoadScene(info.toScene);
        // The scene is built at the start of the next frame.
        yield return null;

        yield return TransitionInEvent.Fire(info);
        transitionOwner = null;
    }

    public static LevelList LevelList(string packId)
    {
        return Resources.Load<LevelList>("LevelLists/" + packId);
    }

    public static ChapterList ChapterList(string packId)
    {
        return Resources.Load<ChapterList>("ChapterLists/" + packId);
    }

    /// <summary>
    /// Opens the transition screen for levelNo; it registers on the transition events, so call
    /// this before DoTransition.
    /// </summary>
    public void ShowLevelNoTransition(LevelTransition.Type type, int levelNo)
    {
        Instantiate(levelTransitionPrefab).GetComponent<LevelTransition>().Setup(type, levelNo);
    }
}
