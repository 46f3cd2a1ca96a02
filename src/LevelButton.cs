/*
 * A level button in the level menu. Setup names the object after its level and shows it as
 * current, completed or locked against the pack's last unlocked level, with theme colours; the
 * current state spins a dashed ring. Clicking an unlocked level fires EventLevelSelect, guarded by
 * a static flag, and theme changes rerun Setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pelnelin;

public class LevelButton : MonoBehaviour
{
    public class EventLevelSelect : DalEvent<EventLevelSelect, int>
    {

    }


    /// <summary>
    /// Shared by all buttons, so only the first click fires a selection until some Setup clears it
    /// again.
    /// </summary>
    public static bool loading = false;

    public int levelNo;
    public Button button;

    public Text levelNoText;
    public Image unlockedStroked;    
    public Image currentDashed;    
    public Image currentStroked;
    public Image completedFilled;

    Coroutine rotate;

    bool active = false;

    public void Setup(int lvlNo)
    {
        // LevelMenuHelper.FindLevel looks buttons up by this name through GameObject.Find.
        name = "" + lvlNo;

        levelNo = lvlNo;
        loading = false;

        int lastUnlockedLevel = TornevelData.LastUnlockedLevel(CustomSceneManager.CurrentPack);
        levelNoText.enabled = true;
        // A level equal to the last unlocked one is current, a lower one is completed, and a
        // higher one is locked with its number hidden.
        if (lastUnlockedLevel == levelNo)
        {
            SetCurrent();
        }
        else if (lastUnlockedLevel > levelNo)
        {
            SetCompleted();
        }
        else
        {
            SetIncomplete();
        }

        levelNoText.text = "" + levelNo; 

        button.onClick.AddListener(OnLevelButtonClicked);

        unlockedStroked.color = GameThemeManager.Theme.levelMenuLevelButtonColor;
        currentDashed.color = GameThemeManager.Theme.levelMenuLevelButtonColor;
        currentStroked.color = GameThemeManager.Theme.levelMenuLevelButtonColor;
        completedFilled.color = GameThemeManager.Theme.levelMenuLevelButtonColor;
    }

    void SetCurrent()
    {
        unlockedStroked.enabled = false;        
        currentDashed.enabled = true;
        currentStroked.enabled = true;
        completedFilled.enabled = false;

        levelNoText.color = GameThemeManager.Theme.levelMenuLevelButtonTextCurrent;

        // Any running spin is stopped first so two coroutines do not rotate the ring at double
        // speed.
        if (rotate != null) StopCoroutine(rotate);
        rotate = StartCoroutine(RotateDashedCircle());
    }

    void SetCompleted()
    {
        unlockedStroked.enabled = false;
        currentDashed.enabled = false;
        currentStroked.enabled = false;
        completedFilled.enabled = true;

        levelNoText.color = GameThemeManager.Theme.levelMenuLevelButtonTextCompleted;
    }

    void SetIncomplete()
    {
        unlockedStroked.enabled = true;
        currentDashed.enabled = false;
        currentStroked.enabled = false;
        completedFilled.enabled = false;
        levelNoText.enabled = false;
    }

    private void OnEnable()
    {
        // Pooled buttons are enabled and disabled repeatedly, so the spin restarts here whenever
        // none is running, whatever the button's state.
        if (rotate == null)
        {
            rotate = StartCoroutine(RotateDashedCircle());
        }

        GameThemeManager.EventThemeChange += OnThemeChanged;
    }

    private void OnDisable()
    {
        // Clearing the handle lets OnEnable start a new spin after the next activation.
        if (rotate != null)
        {
            StopCoroutine(rotate);
            rotate = null;
        }

        GameThemeManager.EventThemeChange -= OnThemeChanged;
    }

    void OnThemeChanged()
    {
        Setup(levelNo);
    }

    IEnumerator RotateDashedCircle()
    {
        while (this != null && enabled)
        {
            // Rotates by -15 degrees per second about z, scaled by frame time so the speed does
            // not depend on frame rate.
            var rot1 = Quaternion.Euler(new Vector3(0, 0, -15f * Time.deltaTime));
            currentDashed.transform.rotation = rot1 * currentDashed.transform.rotation;

            yield return null;
        }
    }

    void OnLevelButtonClicked()
    {
        if (TornevelData.LastUnlockedLevel(CustomSceneManager.CurrentPack) < levelNo)
        {
            return;
        }
        if (!loading)
        {
            loading = true;
            EventLevelSelect.Fire(levelNo);
        }
    }

    public void Activate()
    {
        // Chapter.LateUpdate calls this every frame while the chapter is visible, so the flag
        // limits the SetActive calls to the first time.
        if (active) return;

        active = true;

        unlockedStroked.gameObject.SetActive(true);
        currentDashed.gameObject.SetActive(true);
        currentStroked.gameObject.SetActive(true);
        completedFilled.gameObject.SetActive(true);
        levelNoText.gameObject.SetActive(true);
    }
}
