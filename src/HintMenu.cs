/*
 * Popup that spends a hint. If the level's hint is already unlocked it closes and fires the
 * hint-show event. Otherwise, with hints left, it takes one, unlocks the hint, saves, logs and
 * closes the same way. With none left it shakes the count text. The count shown is refreshed on
 * open and after a purchase or rewarded hint, through events it listens to only while enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class HintMenu : MonoBehaviour {

    public TextMeshProUGUI numberOfHintText;
    public Button useHintButton;
    Tween noMoreHintShake;
    // Use this for initialization
    void Awake()
    {
        useHintButton.onClick.AddListener(OnUseHintButtonClicked);
       
        UpdateHintNumber();
    }

    void OnUseHintButtonClicked()
    {
        if (TornevelData.IsHintUnlocked(CustomSceneManager.CurrentPack, CustomSceneManager.CurrentLevel))
        {
            // Hint is already unlocked
            GetComponent<Popup>().Remove(() => Pelnelin.DalEvent<Hint.EventShow>.Fire());
        }
        else if (TornevelData.NumberOfHints > 0)
        {
            // The hint is decremented, unlocked and saved before the popup starts closing, so the
            // spend is persisted before the show event fires.
            TornevelData.NumberOfHints--;
            TornevelData.UnlockHint(CustomSceneManager.CurrentPack, CustomSceneManager.CurrentLevel);
            Pelnelin.DalDataManager.Save();

            AnalyticsWrapper.SendShowHintUsed();

            FirebaseSDKManager.EventSpendHint("HintMenu");

            UpdateHintNumber();
            GetComponent<Popup>().Remove(() => Pelnelin.DalEvent<Hint.EventShow>.Fire());
        }
        else
        {
            // Completing the running shake first returns the text to its rest position, so rapid
            // taps don't start a new shake from an offset spot.
            if(noMoreHintShake != null)
                noMoreHintShake.Complete();
            noMoreHintShake = numberOfHintText.rectTransform.DOShakeAnchorPos(0.30f, 10f);
        }

    }

    void UpdateHintNumber()
    {
        numberOfHintText.text = "" + TornevelData.NumberOfHints;
    }

    void OnEnable()
    {
        IAPManager.EventBuyHint += OnHintBought;
        RewardedHintButton.RewardedHint += OnHintBought;
    }

    void OnDisable()
    {
        IAPManager.EventBuyHint -= OnHintBought;
        RewardedHintButton.RewardedHint -= OnHintBought;
    }

    void OnHintBought()
    {
        UpdateHintNumber();
    }
}
