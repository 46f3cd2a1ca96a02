/*
 * Fills a chapter progress panel for the current level with the chapter's icon, name and
 * completed/total count, one icon per level, and a grid column count sized to the chapter.
 * Everything is set once in Awake. While enabled, the panel only recolours its icons when the
 * theme changes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Pelnelin;

public class ChapterProgress : MonoBehaviour
{
    public Image chapterIconImage;
    public TextMeshProUGUI chapterTitleText;
    public TextMeshProUGUI chapterProgressText;

    public Image[] levelIcons;

    public Sprite lockedLevelSprite;
    public Sprite completedLevelSprite;

    public GridLayoutGroup gridLayoutGroup;

    void Awake()
    {
        int lastUnlocked = TornevelData.LastUnlockedLevel(CustomSceneManager.CurrentPack);

        string pack = CustomSceneManager.CurrentPack;

        var ch = CustomSceneManager.ChapterList(pack).GetChapterWithLevelNo(CustomSceneManager.CurrentLevel);

        var completedLevels = ch.GetNumberOfCompletedLevels(lastUnlocked);
        var totalLevel = ch.NumberOfLevels;

        chapterIconImage.sprite = ch.chapterIcon;
        chapterTitleText.text = ch.chapterName;
        chapterProgressText.text = completedLevels + "/" + totalLevel;

        // The first completedLevels icons show as completed and the rest, up to totalLevel, as
        // locked. Spare icons are hidden, and levels beyond levelIcons.Length get no icon.
        for (int i = 0; i < levelIcons.Length; i++)
        {
            if (i < completedLevels)
            {
                levelIcons[i].sprite = completedLevelSprite;
                levelIcons[i].color = GameThemeManager.Theme.levelMenuLevelButtonColor;

                levelIcons[i].gameObject.SetActive(true);
            }
            else if (i < totalLevel)
            {
                levelIcons[i].sprite = lockedLevelSprite;
                levelIcons[i].color = GameThemeManager.Theme.levelMenuLevelButtonColor;

                levelIcons[i].gameObject.SetActive(true);
            }
            else
            {
                levelIcons[i].gameObject.SetActive(false);
            }
        }

        // Integer division decides the columns: 15 levels give 5 and 7, so 3 columns stay; 12 give
        // 4 and 6, so 2; 8 give 2 and 4, so 1. The second check wins whenever both hold.
        int step1 = totalLevel / 3;
        int step2 = totalLevel / 2;

        int columns = 3;
        if (step1 <= 4)
            columns = 2;
        if (step2 <= 4)
            columns = 1;

        gridLayoutGroup.constraintCount = columns;
    }

    private void OnEnable()
    {
        GameThemeManager.EventThemeChange += OnThemeChanged;
    }

    private void OnDisable()
    {
        GameThemeManager.EventThemeChange -= OnThemeChanged;
    }

    void OnThemeChanged()
    {
        for (int i = 0; i < levelIcons.Length; i++)
        {
            levelIcons[i].color = GameThemeManager.Theme.levelMenuLevelButtonColor;
        }
    }
}
