/*
 * Rocks the hint container back and forth around its Z axis, either when the Highlight event fires
 * or on its own after repeated starts of the same level. Two static fields count Start calls for
 * one level across instances. On the fifth start in a row, the wobble plays unless the hint is
 * still locked and the rewarded timer has run out. OnEnable and OnDisable tie the event to the
 * DoHighlight coroutine.
 */
using System.Collections;
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

public class HintHighlight : MonoBehaviour 
{
    public class Highlight : DalEvent<Highlight>{}

    public RectTransform hintContainer;

    /// <summary>
    /// Static, so the count survives scene reloads. Starting level 5 from elsewhere sets lastLevel
    /// 5 and counter 0; four more starts count 1 to 4 and trigger. Only the level number is
    /// compared, not the pack.
    /// </summary>
    static int lastLevel = 0;
    static int counter = 0;

    void Start()
    {
        if (lastLevel == CustomSceneManager.CurrentLevel)
        {
            counter++;
            if (counter >= 4)
            {
                // The counter resets after the check whether or not the wobble plays.
                if (!TornevelData.IsHintUnlocked(CustomSceneManager.CurrentPack, CustomSceneManager.CurrentLevel)
                    && DalTimer.GetRemainingTime("RewardedTimerKey").TotalHours <= 0)
                {
                    // Do nothing.
                }
                else
                {
                    StartCoroutine(DoHighlight());
                }
                counter = 0;
            }   
        }
        else
        {
            lastLevel = CustomSceneManager.CurrentLevel;
            counter = 0;
        }     
    }

    void OnEnable()
    {
        Highlight.RegisterCoroutine(DoHighlight);
    }
    void OnDisable()
    {
        Highlight.UnregisterCoroutine(DoHighlight);
    }

    IEnumerator DoHighlight()
    {
        var rotationInter = new DalInterpolation(-10, 10f, DalEasing.SmoothStart3Stop3);
        // Each 0.2 s loop ping-pongs the angle between -10 and 10 degrees. The delegate returns
        // false once this component is destroyed or disabled.
        yield return DalCoroutines.PlayAnimationLoopRepeat(0.2f, delegate (float nTime, int loopCounter) 
        {
            var angle = rotationInter.InterpolatePingPong(nTime, loopCounter);
            if (hintContainer != null) hintContainer.rotation = Quaternion.Euler(0, 0, angle);
            return this != null && enabled;
        });
        // Restores an upright container after the animation loop ends.
        if (hintContainer != null) hintContainer.rotation = Quaternion.Euler(0, 0, 0);
    }
}
