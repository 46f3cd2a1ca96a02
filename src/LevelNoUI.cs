/*
 * Shows the current level number and, when an icon image is assigned, the icon of the chapter that
 * holds that level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNoUI : MonoBehaviour
{
    public Text levelText;
    public Image levelIcon;
    public ChapterList chapterList;

    private void Awake()
    {
        var level = CustomSceneManager.CurrentLevel;
        levelText.text = "" + level;

        if (levelIcon != null)
        {
            levelIcon.sprite = chapterList.GetChapterWithLevelNo(level).chapterIcon;
        }
    }
}
