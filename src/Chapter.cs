/*
 * Displays one chapter of the level menu. Setup fills in the icon and title, pulls one pooled
 * level button for each level in the chapter's range and writes a completed/total count.
 * LateUpdate then turns the chapter's canvas off while it is far off screen, and back on when it
 * comes near, waking its buttons.
 */
using Pelnelin;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Chapter : MonoBehaviour
{
    public TextMeshProUGUI progressTextMesh;
    public Image chapterIcon;
    public TextMeshProUGUI title;
    Vector2 viewportPos;
    Canvas chapterCanvas;

    /// <summary>
    /// These buttons are filled in Setup, and LateUpdate calls Activate on each of them while the
    /// chapter is near the view.
    /// </summary>
    List<LevelButton> levelButtons = new List<LevelButton>();

    private void Awake()
    {
        chapterCanvas = GetComponent<Canvas>();
    }

    public void Setup(ChapterList.Chapter chapter)
    {
        chapterIcon.sprite = chapter.chapterIcon;
        title.text = chapter.chapterName;

        for (int i = chapter.firstLevel; i <= chapter.lastLevel; i++)
        {
            var levelButtonObject = UnitySingleton<LevelButtonPool>.Instance.GetLevelButton();            
            // Passing false keeps the button's local layout values instead of its old world
            // position.
            levelButtonObject.transform.SetParent(transform, false);
            var levelButton = levelButtonObject.GetComponent<LevelButton>();
            levelButton.Setup(i);
            levelButtons.Add(levelButton);
        }

        var lastUnlockedLevel = TornevelData.LastUnlockedLevel(CustomSceneManager.CurrentPack);
        // For example, a chapter of levels 11 to 20 with level 15 last unlocked shows "4/10".
        progressTextMesh.text = chapter.GetNumberOfCompletedLevels(lastUnlockedLevel) + "/" + chapter.NumberOfLevels;
    }

    void LateUpdate()
    {
        viewportPos = Camera.main.ScreenToViewportPoint(transform.position);

        // Viewport y runs from 0 at the bottom to 1 at the top, so this keeps the canvas drawn for
        // chapters up to half a screen beyond either edge.
        if (viewportPos.y > 1.5f || viewportPos.y < -0.5f)
        {
            chapterCanvas.enabled = false;
        }
        else
        {
            chapterCanvas.enabled = true;
            foreach (var levelButton in levelButtons)
            {
                levelButton.Activate();
            }
        }
    }

    public bool Active { get { return chapterCanvas.enabled; } }
}
