/*
 * Builds and drives the level selection menu for the current pack. Start instantiates one chapter
 * per entry, waits a frame for layout, scrolls to the chapter that holds the last unlocked level
 * and plays the transition sound. Selecting a level, the main-menu button or Escape starts a scene
 * transition. When a transition out begins, the scroll view is frozen and, most of the way
 * through, every level button is returned to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pelnelin;
using UnityEngine.EventSystems;

public class LevelMenu : MonoBehaviour
{
    ChapterList chapterList;
    public GameObject chapterPrefab;
    public Scrollbar scrollbar;
    public ScrollRect scrollRect;
    public RectTransform chapterContainer;
    public Button mainMenuButton;
    
    private void Awake()
    {
        chapterList = CustomSceneManager.ChapterList(CustomSceneManager.CurrentPack);
        mainMenuButton.onClick.AddListener(OnMainMenuButtonClicked);
    }

    IEnumerator Start()
    {
        yield return Setup();
    }

    void LoadChapter(int chapterIndex)
    {
        var chapterObject = Instantiate(chapterPrefab, chapterContainer);
        var chapter = chapterObject.GetComponent<Chapter>();
        // Children are added in index order, which SetScrollPos relies on when it uses the chapter
        // index as a child index.
        chapterObject.name = "C" + chapterIndex;
        chapter.Setup(chapterList.GetChapterWithChapterIdx(chapterIndex));
    }

    IEnumerator Setup()
    {
        for (int i = 0; i < chapterList.NumberOfChapters; i++)
        {
            LoadChapter(i);
        }

        // Waits one frame so layout has sized the content and placed the chapters before their
        // positions are read.
        yield return null;
        SetScrollPos();
        UnitySingleton<SoundManager>.Instance.PlayTransitionIn();
    }

    void SetScrollPos()
    {
        float contentHeight = scrollRect.content.sizeDelta.y;
        int chapterIdx = chapterList.GetChapterWithLevelNo(TornevelData.LastUnlockedLevel(CustomSceneManager.CurrentPack)).chapterIdx;
        var chapterRectTransform = chapterContainer.GetChild(chapterIdx).GetComponent<RectTransform>();

        float contentY = Mathf.Abs(chapterRectTransform.anchoredPosition.y);

        // Chapters in the top half are shifted by one chapter height one way and the rest the
        // other way. For example, content 3000 high with a chapter at -600 and 400 high gives 200,
        // or 0.067 of the height, so the scroll position is 0.933; a chapter at -2400 gives 2800
        // and 0.067.
        if(contentY < contentHeight / 2)
        {
            contentY -= Mathf.Abs(chapterRectTransform.sizeDelta.y);
        }
        else
        {
            contentY += Mathf.Abs(chapterRectTransform.sizeDelta.y);
        }

        float scrollPos = contentY / contentHeight;
        // verticalNormalizedPosition is 1 at the top and 0 at the bottom, so the fraction is
        // flipped.
        scrollPos = 1f - Mathf.Clamp01(scrollPos);

        scrollRect.verticalNormalizedPosition = scrollPos;
    }

    void Optimize()
    {
        var layoutGroups = FindObjectsOfType<VerticalLayoutGroup>();
        foreach (var layoutGroup in layoutGroups)
        {
            layoutGroup.enabled = false;
        }

        var gridLayoutGroups = FindObjectsOfType<GridLayoutGroup>();
        foreach (var gridLayoutGroup in gridLayoutGroups)
        {
            gridLayoutGroup.enabled = false;
        }

        var contentSizeFitters = FindObjectsOfType<ContentSizeFitter>();
        foreach (var contentSizeFitter in contentSizeFitters)
        {
            contentSizeFitter.enabled = false;
        }

        var layoutElements = FindObjectsOfType<LayoutElement>();
        foreach (var layoutElement in layoutElements)
        {
            layoutElement.enabled = false;
        }
    }

    private void OnEnable()
    {
        DalEvent<LevelButton.EventLevelSelect, int>.Register(OnLevelSelected);
        DalEvent<CustomSceneManager.TransitionOutEvent, TransitionInfo>.RegisterCoroutine(OnTransitionOut);
    }

    private void OnDisable()
    {
        DalEvent<LevelButton.EventLevelSelect, int>.Unregister(OnLevelSelected);
        DalEvent<CustomSceneManager.TransitionOutEvent, TransitionInfo>.UnregisterCoroutine(OnTransitionOut);
    }

    private void OnMainMenuButtonClicked()
    {
        var transInfo = new TransitionInfo(TransitionInfo.Direction.RightToLeft, CustomSceneManager.CurrentScene, "PackMenu");
        CustomSceneManager.DoTransition(transInfo);
    }

    void OnLevelSelected(int levelNo)
    {
        Pelnelin.UnitySingleton<CustomSceneManager>.Instance.ShowLevelNoTransition(LevelTransition.Type.FromLevelMenu, levelNo);
        var transInfo = new TransitionInfo(TransitionInfo.Direction.LeftToRight, CustomSceneManager.CurrentScene, "Game", levelNo, CustomSceneManager.CurrentPack);        
        CustomSceneManager.DoTransition(transInfo);
    }

    void OptimizeBeforeTransition()
    {
        EventSystem.current.enabled = false;

        FindObjectOfType<ScrollRect>().enabled = false;
        chapterContainer.sizeDelta = new Vector2(0, 0);

        var chapters = FindObjectsOfType<Chapter>();
        foreach (var chapter in chapters)
        {
            if (!chapter.Active) Destroy(chapter.gameObject);
        }
    }

    void LateUpdate()
    {
        // Applied every frame, this keeps the handle at a tenth of the bar for menus of four or
        // more chapters; smaller menus hide the scrollbar.
        if (chapterList.NumberOfChapters > 3)
        {
            scrollbar.size = 0.1f;
        }
        else
        {
            scrollbar.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!CustomSceneManager.TransitionFlag)
            {
                OnMainMenuButtonClicked();
                // Removing the component stops Update, so pressing Escape again cannot start a
                // second transition.
                Destroy(this);
            }
        }
    }

    IEnumerator OnTransitionOut(TransitionInfo info)
    {
        FindObjectOfType<ScrollRect>().enabled = false;
        chapterContainer.sizeDelta = new Vector2(0, 0);
        // Buttons are returned three quarters of the way through the transition, and the pool
        // reparents them away from their chapters for reuse.
        yield return new WaitForSeconds(info.duration * 0.75f);

        foreach (var levelButton in FindObjectsOfType<LevelButton>())
        {
            LevelButtonPool.Instance.ReleaseLevelButton(levelButton.gameObject);
        }
    }
}
