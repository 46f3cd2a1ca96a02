/*
 * Runs the in-level hint button: a press sends an analytics event and opens the hint menu prefab.
 * Start re-fires the hint-show event when this level's hint is already unlocked, and Update keeps
 * the count label current.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintManager : MonoBehaviour {

    public GameObject hintMenuPrefab;
    public Button showHintButton;
    public Text hintNumberText;

    /// <summary>
    /// Begins at -1 so the first Update sees a change and writes the label.
    /// </summary>
    int numberOfHints = -1;

    void Awake()
    {
        showHintButton.onClick.AddListener(OnHintButtonPressed);
    }

    void Start()
    {

        if (TornevelData.IsHintUnlocked(CustomSceneManager.CurrentPack, CustomSceneManager.CurrentLevel))
            Pelnelin.DalEvent<Hint.EventShow>.Fire();
    }

    void OnHintButtonPressed()
    {
        AnalyticsWrapper.SendShowHintClicked();
        Instantiate(hintMenuPrefab);
    }

    void Update()
    {
        int currentNumberOfHints = TornevelData.NumberOfHints;
        if (numberOfHints != currentNumberOfHints)
        {
            hintNumberText.text = "" + currentNumberOfHints;
            numberOfHints = currentNumberOfHints;
        }
    }

}
