/*
 * Runs a one-time hint tutorial as a chain of stages. The show-menu button swaps to the use-hint
 * stage. Using the hint spawns the finger prefab and starts ShowCongrats, which waits for the fire
 * event and a delay, pauses the game and shows the free-hint stage. The thanks button unpauses,
 * grants two hints, fires the hint highlight, unlocks the current level's hint, marks the tutorial
 * as shown and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using Pelnelin;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HintTutorial : MonoBehaviour
{
    public Button showHintMenuButton;
    public Button useHintButton;
    public Button thanksforHintsButton;
    public Text hintNumberText;
    public TextMeshProUGUI hintNumberText2;
    public GameObject showHintMenuStage;
    public GameObject useHintStage;
    public GameObject giveFreeHintStage;
    public Image hintMenuBackground;
    public Image[] dimBackgroundImages;

    public GameObject fingerTutorialPrefab;
    public float waitDurationBeforeGift = 2f;

    void Awake()
    {
        // Unity's Destroy takes effect at the end of the frame, so the rest of Awake still runs on
        // an object that is about to go away.
        if(TornevelData.HintTutorialShowed)
        {
            Destroy(gameObject);
        }

        hintMenuBackground.color = GameThemeManager.Theme.backgroundColor;
        foreach(var image in dimBackgroundImages)
        {
            image.color = GameThemeManager.Theme.backgroundColor.ChangeAlpha(0.9f);
        }

        var hintNumber = TornevelData.NumberOfHints;
        // Concatenating with string.Empty turns the hint count into text for both labels.
        hintNumberText.text = string.Empty + hintNumber;
        hintNumberText2.text = string.Empty + hintNumber;

        showHintMenuButton.onClick.AddListener(()=>
        {
            showHintMenuStage.SetActive(false);
            useHintStage.SetActive(true);
        });

        useHintButton.onClick.AddListener(()=>
        {
            StartCoroutine(ShowCongrats());
            useHintStage.SetActive(false);
            Instantiate(fingerTutorialPrefab);
        });

        thanksforHintsButton.onClick.AddListener(()=>
        {
            // Undoes the pauseCounter increment made in ShowCongrats before the free-hint stage
            // appeared.
            GameState.pauseCounter--;
            Destroy(gameObject);

            // The data is saved once after the hints are added and again after the tutorial flag
            // is set.
            TornevelData.NumberOfHints += 2;
            DalDataManager.Save();

            HintHighlight.Highlight.Fire();
            TornevelData.UnlockHint(CustomSceneManager.CurrentPack, CustomSceneManager.CurrentLevel);

            TornevelData.HintTutorialShowed = true;
            DalDataManager.Save();
        });
    }

    IEnumerator ShowCongrats()
    {
        // Wait success animation.
        yield return new FireManager.EventFireStarted.WaitForEvent();

        var wait = new WaitForFixedUpdate();
        var duration = waitDurationBeforeGift;
        // Counts down in fixed steps, so the delay follows physics time. For example, 2 s at a
        // 0.02 s step takes about 100 waits.
        while(duration > 0)
        {
            duration -= Time.fixedDeltaTime;
            yield return wait;
        }

        GameState.pauseCounter++;
        giveFreeHintStage.SetActive(true);
    }
}
