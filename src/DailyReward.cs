/*
 * Runs a seven-day reward cycle on the main menu, with its progress kept in TornevelData as a day
 * counter and the last claimed day. When no reward has been claimed yet today, the button wobbles.
 * Clicking it turns on reward mode, and ShowRewardMenu slides the menu away and brings the day's
 * gift shape to the centre. A fire started during reward mode (OnFireStarted) saves the claim and
 * runs GiveReward. GiveReward fills the day circle as the gift burns, flies diamonds to the
 * diamond button, can offer a doubled reward, and then parks the next day's shape. Leaving reward
 * mode plays the slide animation in reverse.
 */
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour 
{

    #region Events
    /// <summary>
    /// Fired with true when reward mode opens and with false once the closing animation has
    /// finished.
    /// </summary>
    public class RewardModeEvent : DalEvent<RewardModeEvent, bool> { }
    #endregion

    public GameObject doubleRewardPopupPrefab;
    public GameObject diamondImagePrefab;
    public Transform[] giftShapeTransforms;

    public Button dailyRewardButton;
    public Image dailyRewardButtonImage;
    public RectTransform titleRectTransform;
    public RectTransform buttonRectTransform;
    public Transform playShapeTransform;
    public RectTransform diamondButtonDiamondImageTransform;
    public Text dailyRewardText;

    [Header("Days")]
    public RectTransform dayContainer;
    public Image[] dayImages;
    public Image[] dayFilledImages;
    public Text[] dayTexts;
    public Text[] numberOfDiamondTexts;
    public Image[] dayDiamondImages;

    public Image backArrowImage;
    public Button backArrowButton;

    /// <summary>
    /// Diamonds given for each of the seven days, indexed by the same counter that OnFireStarted
    /// wraps modulo 7; Awake also indexes it by day slot, so there can be at most seven day slots.
    /// </summary>
    private int[] DiamondNumbers = { 10, 20, 50, 90 , 120, 200, 500};

    /// <summary>
    /// Switched by OnDailyRewardButtonClicked; ShowRewardMenu and Start poll it every frame rather
    /// than being notified.
    /// </summary>
    bool rewardMode;
    
    /// <summary>
    /// Loops only while today's reward is unclaimed. Once OnFireStarted records today as claimed,
    /// IsNewDay turns false and the coroutine ends, leaving the button still.
    /// </summary>
    private System.Collections.IEnumerator Start()
    {
        var rotationInter = new DalInterpolation(-10, 10, DalEasing.SmoothStart3Stop3);
        while (this != null && enabled && IsNewDay())
        {
            // While reward mode is on this inner loop is skipped, so the button is held level and
            // the outer loop just waits a frame at a time.
            while (!rewardMode)
            {
                // The callback swings the button between -10 and 10 degrees using the normalized
                // time and repeat counter it receives. It returns false once the reward is claimed
                // or reward mode starts.
                yield return DalCoroutines.PlayAnimationLoopRepeat(.2f, (nTime, counter) =>
                {
                    var rotation = rotationInter.InterpolatePingPong(nTime, counter);
                    dailyRewardButtonImage.rectTransform.rotation = Quaternion.Euler(0, 0, rotation);
                    return IsNewDay() && !rewardMode;
                });
            }
            dailyRewardButtonImage.rectTransform.rotation = Quaternion.Euler(0, 0, 0);
            yield return null;
        }
    }

    private void Awake()
    {
        // Days before the counter are shown as claimed. With a counter of 3, for example, slots 0
        // to 2 are filled and their day labels hidden, while slots 3 and up stay empty with labels
        // shown.
        for (int i = 0; i < dayImages.Length; i++)
        {
            if (i < TornevelData.DailyRewardCounter)
            {
                dayFilledImages[i].fillAmount = 1;
                dayTexts[i].enabled = false;
            }
            else
            {
                dayFilledImages[i].fillAmount = 0;
                dayTexts[i].enabled = true;
            }
            numberOfDiamondTexts[i].text = DiamondNumbers[i] + "";
        }
        ShowDailyDiamondNumbers(false);

        // Both the reward button and the back arrow toggle reward mode through the same handler.
        dailyRewardButton.onClick.AddListener(OnDailyRewardButtonClicked);
        backArrowButton.onClick.AddListener(OnDailyRewardButtonClicked);
        dailyRewardButtonImage.color = GameThemeManager.Theme.mainMenuButtonColor;

        dailyRewardText.gameObject.SetActive(false);

        if (IsNewDay())
            dailyRewardText.text = Localizer.GetText("DAILY_REWARD");
        else
            dailyRewardText.text = Localizer.GetText("SEE_YOU_TOMORROW");
    }

    private void ShowDailyDiamondNumbers(bool show)
    {
        for (int i = 0; i < dayImages.Length; i++)
        {
            numberOfDiamondTexts[i].gameObject.SetActive(show);
            dayDiamondImages[i].gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// A reward is due whenever the stored last-claimed day differs from today, however many days
    /// have passed in between.
    /// </summary>
    static bool IsNewDay()
    {
        return TornevelData.DailyRewardLastDay != DalDay.GetCurrentDay();
    }

    /// <summary>
    /// The counter advances as soon as a reward is claimed, so after a claim this returns the next
    /// day's shape rather than the one just burned.
    /// </summary>
    ShapeBehaviour GetCurrentShape()
    {
        return giftShapeTransforms[TornevelData.DailyRewardCounter].GetComponent<ShapeBehaviour>();
    }

    /// <summary>
    /// Entering reward mode shows the current gift shape. If today is already claimed, the shape is
    /// made non-flammable so it can't be burned for a second reward.
    /// </summary>
    private void OnDailyRewardButtonClicked()
    {
        if (!rewardMode)
        {
            AnalyticsWrapper.SendDailyRewardButtonClicked();
            rewardMode = true;
            var isNewDay = IsNewDay();
            GetCurrentShape().gameObject.SetActive(true);
            GetCurrentShape().nonFlammable = !isNewDay;
            StartCoroutine(ShowRewardMenu());
            DailyReward.RewardModeEvent.Fire(true);
        }
        else
        {
            rewardMode = false;
            backArrowImage.enabled = false;
            backArrowButton.gameObject.SetActive(false);
            dailyRewardText.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Escape only acts while reward mode is on, and then it takes the leaving branch of the
        // click handler.
        if (rewardMode && Input.GetKeyDown(KeyCode.Escape))
            OnDailyRewardButtonClicked();
    }

    System.Collections.IEnumerator ShowRewardMenu()
    {
        ShowDailyDiamondNumbers(true);

        // Every start value is read from the current layout, so reversing the same interpolations
        // puts each element back exactly where it was.
        var canvasSize = GetComponent<Canvas>().DalSizeDelta();
        var camSize = Camera.main.DalSize();
        var dailyRewardButtonRectTransform = dailyRewardButton.GetRectTransform();

        var titleAncPosInterpolation = new DalInterpolationV2(titleRectTransform.anchoredPosition,
                                                              titleRectTransform.anchoredPosition + (canvasSize.y * Vector2.up),
                                                              DalEasing.SmoothStart3Stop3);

        var buttonAncPosInterpolation = new DalInterpolationV2(buttonRectTransform.anchoredPosition,
                                                               buttonRectTransform.anchoredPosition + (canvasSize.y * Vector2.up),
                                                               DalEasing.SmoothStart3Stop3);

        var playShapePosInterpolation = new DalInterpolationV2(playShapeTransform.position,
                                                               playShapeTransform.position + (Vector3.up * camSize.y),
                                                               DalEasing.SmoothStart3Stop3);

        var dayContainerScaleInter = new DalInterpolationV2(dayContainer.localScale,
                                                            Vector2.one,
                                                            DalEasing.SmoothStart3Stop3);

        // The day row rises to four times its own height above its anchor; a height of 100 gives
        // an end position of (0, 400).
        var dayContainerAncPosInter = new DalInterpolationV2(dayContainer.anchoredPosition,
                                                             dayContainer.sizeDelta.y * 4 * Vector2.up,
                                                             DalEasing.SmoothStart3Stop3);

        // The button ends 1.2 of its height below the top of the canvas; a canvas height of 1920
        // and button height of 100 gives y = 1800.
        var rewardedButtonAncPosInterpolation = new DalInterpolationV2(dailyRewardButtonRectTransform.anchoredPosition,
                                                                       (canvasSize.y - dailyRewardButtonRectTransform.sizeDelta.y * 1.2f) * Vector2.up,
                                                                       DalEasing.SmoothStart3Stop3);

        var giftShapePosInter = new DalInterpolationV2(giftShapeTransforms[TornevelData.DailyRewardCounter].position,
                                                       Vector2.zero, DalEasing.SmoothStart3Stop3);
        

        // The button stays disabled during the slide so reward mode can't be toggled halfway
        // through the animation.
        dailyRewardButton.enabled = false;
        yield return DalCoroutines.PlayAnimationLoop(.5f, nTime =>
        {
            titleRectTransform.anchoredPosition = titleAncPosInterpolation.Interpolate(nTime);
            buttonRectTransform.anchoredPosition = buttonAncPosInterpolation.Interpolate(nTime);
            playShapeTransform.position = playShapePosInterpolation.Interpolate(nTime);
            dayContainer.localScale = dayContainerScaleInter.Interpolate(nTime);
            dayContainer.anchoredPosition = dayContainerAncPosInter.Interpolate(nTime);
            dailyRewardButtonRectTransform.anchoredPosition = rewardedButtonAncPosInterpolation.Interpolate(nTime);
            giftShapeTransforms[TornevelData.DailyRewardCounter].position = giftShapePosInter.Interpolate(nTime);

            return true;
        });

        dailyRewardButton.enabled = true;
        backArrowImage.enabled = true;
        dailyRewardText.gameObject.SetActive(true);
        backArrowButton.gameObject.SetActive(true);

        while (rewardMode) // Reward mode is  on
        {
            yield return null;
        }

        // The shape is looked up again here because a claim during reward mode advances the
        // counter, which makes the next day's shape the centred one.
        var giftShapeTransform = GetCurrentShape().transform;
        yield return DalCoroutines.PlayAnimationLoop(.5f, nTime =>
        {
            titleRectTransform.anchoredPosition = titleAncPosInterpolation.InterpolateReverse(nTime);
            buttonRectTransform.anchoredPosition = buttonAncPosInterpolation.InterpolateReverse(nTime);
            playShapeTransform.position = playShapePosInterpolation.InterpolateReverse(nTime);
            dayContainer.localScale = dayContainerScaleInter.InterpolateReverse(nTime);
            dayContainer.anchoredPosition = dayContainerAncPosInter.InterpolateReverse(nTime);
            dailyRewardButtonRectTransform.anchoredPosition = rewardedButtonAncPosInterpolation.InterpolateReverse(nTime);
            giftShapeTransform.position = giftShapePosInter.InterpolateReverse(nTime);

            return true;
        });

        backArrowImage.enabled = false;
        dailyRewardText.gameObject.SetActive(false);
        backArrowButton.gameObject.SetActive(false);

        DailyReward.RewardModeEvent.Fire(false);
        ShowDailyDiamondNumbers(false);
    }

    private void OnEnable()
    {
        FireManager.EventFireStarted.Register(OnFireStarted);
    }

    private void OnDisable()
    {
        FireManager.EventFireStarted.Unregister(OnFireStarted);
    }

    /// <summary>
    /// Takes the index captured before the counter advanced, so it works on the shape being burned
    /// while GetCurrentShape already points to the next one.
    /// </summary>
    private System.Collections.IEnumerator GiveReward(int rewardIdx)
    {
        AnalyticsWrapper.SendDailyReward();
        dayTexts[rewardIdx].enabled = false;

        dailyRewardButton.enabled = false;
        var giftShape = giftShapeTransforms[rewardIdx].GetComponent<ShapeBehaviour>();
        var initLength = giftShape.GetLength();

        // The loop ends when the burned shape is destroyed, since a destroyed Unity object
        // compares equal to null. Fill is the share already burned: an initial length of 10 with 4
        // left gives 0.6.
        while (giftShape!=null)
        {
            dayFilledImages[rewardIdx].fillAmount = 1 - giftShape.GetLength() / initLength;
            yield return null;
        }

        yield return GiveDiamonds(rewardIdx);

        if (UnitySingleton<MaxSDKManager>.Instance.IsRewardedReady())
        {
            // 0 means the popup is still waiting, 1 means the ad was watched to the end, and 2
            // means it wasn't; only 1 gives the diamonds a second time.
            var result = 0;
            var drp = Instantiate(doubleRewardPopupPrefab).GetComponent<DoubleRewardPopup>();
            drp.Rewarded += (completed) =>
            {
                if (completed)
                    result = 1;
                else
                    result = 2;
            };
            while (result == 0)
            {
                yield return null;
            }
            if (result == 1)
                yield return GiveDiamonds(rewardIdx);
        }

        // This is the next day's shape, made non-flammable so it can't be claimed again before
        // tomorrow.
        var newShape = GetCurrentShape();
        newShape.gameObject.SetActive(true);
        newShape.nonFlammable = true;
        var shapePosInter = new DalInterpolationV2(newShape.transform.position, Vector2.zero, DalEasing.SmoothStart3Stop3);
        yield return DalCoroutines.PlayAnimationLoop(.25f, nTime =>
        {
            var pos = shapePosInter.Interpolate(nTime);
            newShape.transform.position = pos;
            return true;
        });
        dailyRewardText.text = Localizer.GetText("SEE_YOU_TOMORROW");
        dailyRewardButton.enabled = true;
    }

    private System.Collections.IEnumerator GiveDiamonds(int rewardIdx)
    {
        // Pixel size is used because the diamonds are placed in world positions on the canvas.
        var canvasSize = GetComponent<Canvas>().pixelRect.size;

        Vector2 dayCirclePos = dayImages[rewardIdx].rectTransform.position;
        Vector2 endPos = diamondButtonDiamondImageTransform.position;
        var nDiamonds = DiamondNumbers[rewardIdx];
        var diamonds = new RectTransform[nDiamonds];
        var diamondsRandoms = new float[nDiamonds];
        var diamondExpPos = new Vector2[nDiamonds];
        // Diamonds spread out at 60 to 100 percent of a fifth of the canvas width; a width of 1080
        // gives distances from about 130 to 216.
        float radius = canvasSize.x / 5;
        var contractionInter = new DalInterpolation(1,.8f,DalEasing.SmoothStop3);
        // The day circle first shrinks to 0.8 over 0.25 s. It then jumps to 2 and eases back to 1
        // while the diamonds burst out.
        yield return DalCoroutines.PlayAnimationLoop(.25f, nTime =>
        {
            dayImages[rewardIdx].rectTransform.localScale = Vector3.one * contractionInter.Interpolate(nTime);
            return true;
        });
        SoundManager.Instance.PlaySuccess();
        for (int i = 0; i < nDiamonds; i++)
        {
            diamonds[i] = Instantiate(diamondImagePrefab, dayImages[rewardIdx].rectTransform.position, Quaternion.identity, dayImages[rewardIdx].rectTransform).GetComponent<RectTransform>();
            diamondsRandoms[i] = Random.Range(-1, 1f);
            var r = Random.Range(radius * .6f, radius);
            // The diamonds are spaced evenly around the circle: with 10 diamonds, diamond 1 sits
            // at 36 degrees.
            diamondExpPos[i] = dayCirclePos + (Vector2)(Quaternion.Euler(0, 0, 360f / nDiamonds * i) * Vector3.up * r);
        }

        var expInter = new DalInterpolation(2, 1, DalEasing.SmoothStop3);
        yield return DalCoroutines.PlayAnimationLoop(.5f, nTime =>
        {
            for (int i = 0; i < nDiamonds; i++)
            {
                var pos = DalEasing.Interpolate(dayCirclePos, diamondExpPos[i], nTime, DalEasing.SmoothStop3);
                diamonds[i].position = pos;
            }
            dayImages[rewardIdx].rectTransform.localScale = Vector3.one * expInter.Interpolate(nTime);
            return true;
        });

        // Caps the total at its value before the reward plus this reward, because every arrived
        // diamond keeps adding one on each later frame.
        var endDiamondNum = TornevelData.NumberOfDiamonds + nDiamonds;
        var soundEffectCounter = 0;
        yield return DalCoroutines.PlayAnimationLoop(.75f, nTime =>
        {
            var newNTime = DalEasing.SmoothStart3(nTime);
            var middle = (Vector2)(dayImages[rewardIdx].rectTransform.position + diamondButtonDiamondImageTransform.position) / 2;
            var mid1 = middle + Vector2.left * canvasSize.x * 0.3f;
            var mid2 = middle + Vector2.right * canvasSize.x * 0.3f;
            for (int i = 0; i < nDiamonds; i++)
            {
                // Each diamond curves through its own point on a line across the middle, ordered
                // left to right by index, with its random value moving that point up or down by up
                // to a fifth of the canvas height.
                var t = (float)i / nDiamonds;
                var expMid = Vector2.Lerp(mid1, mid2, t);
                expMid.y += canvasSize.y / 5 * diamondsRandoms[i];

                // The speed multiplier runs from 1 to 3, so diamonds with a higher random value
                // arrive first. With a random value of 0.5 and eased time of 0.4, the diamond
                // arrives. Lerp clamps t, so an arrived diamond stays on the button.
                var diamondNTime = newNTime * (diamondsRandoms[i] + 2);
                Vector2 pos = Vector3.Lerp(Vector3.Lerp(diamondExpPos[i], expMid, newNTime), endPos, diamondNTime);
                diamonds[i].position = pos;
                if(diamondNTime >= .999f)
                {
                    DiamondMenuButton.PunchDiamondButton.Fire();
                    TornevelData.NumberOfDiamonds = Mathf.Min(TornevelData.NumberOfDiamonds + 1, endDiamondNum);
                    // With at least 10 diamonds the total is 10 or more, so after the first
                    // arrival the counter becomes nonzero (for example 1 % 6 for a total of 30)
                    // and the sound plays only once.
                    if (soundEffectCounter == 0)
                    {
                        soundEffectCounter = (soundEffectCounter + 1) % (endDiamondNum / 5);
                        SoundManager.Instance.PlaySuccess();
                    }
                }
            }
            return true;
        });

        for (int i = 0; i < nDiamonds; i++)
        {
            Destroy(diamonds[i].gameObject);
        }

        // Saves the diamond count the animation has built up.
        DalDataManager.Save();
    }

    private void OnFireStarted(Vector2 pos)
    {
        // Fires outside reward mode are ignored. The claim is saved before any animation starts,
        // so it persists even if the animation is cut short.
        if (rewardMode)
        {
            var rewardIdx = TornevelData.DailyRewardCounter;
            TornevelData.DailyRewardLastDay = DalDay.GetCurrentDay();
            // Wraps after the seventh day: a counter of 6 becomes 0.
            TornevelData.DailyRewardCounter = (TornevelData.DailyRewardCounter + 1) % 7;
            DalDataManager.Save();
            StartCoroutine(GiveReward(rewardIdx));
        }
    }
}
