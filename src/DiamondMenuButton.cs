/*
 * Keeps a diamond counter label in step with the stored diamond total, opens a diamond menu from a
 * button, and gives two kinds of feedback driven by events: a tilt shake when diamonds are short
 * and a scale punch. Update polls the stored total and rewrites the label only when it differs
 * from the cached value. Both event handlers are registered while the component is enabled and
 * removed on disable, which also clears the shake state and resets the rotation.
 */
using Pelnelin;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DiamondMenuButton : MonoBehaviour
{
    public Text diamondCountText;
    public Button diamondMenuButton;
    public GameObject diamondMenuPrefab;

    /// <summary>
    /// Starts at -1, so the first Update writes the label unless the stored count is also -1.
    /// </summary>
    private int nCoin = -1;

    /// <summary>
    /// Handle of the running shake; while it is non-null, OnNotEnoughDiamonds will not start a
    /// second shake.
    /// </summary>
    private Coroutine noDiamondEffect = null;
    public bool doNoDiamondEffect = true;

    void Awake()
    {
        if (diamondMenuButton != null)
            diamondMenuButton.onClick.AddListener(OnDiamondMenuButtonClicked);
    }

    void Update()
    {
        if (diamondCountText == null)
            return;

        // Comparing against the cached count means the label string is rebuilt only on frames
        // where the count changed.
        if (nCoin != TornevelData.NumberOfDiamonds)
        {
            nCoin = TornevelData.NumberOfDiamonds;
            diamondCountText.text = string.Empty + nCoin;
        }
    }

    void OnDiamondMenuButtonClicked()
    {
        AnalyticsWrapper.SendDiamondMenuButtonClicked();
        // Each click instantiates another copy of the prefab.
        Instantiate(diamondMenuPrefab);
    }

    void OnEnable()
    {
        DalEvent<NotEnoughDiamondsEvent>.Register(OnNotEnoughDiamonds);
        DalEvent<PunchDiamondButton>.Register(OnPunchDiamond);
    }

    void OnDisable()
    {
        DalEvent<NotEnoughDiamondsEvent>.Unregister(OnNotEnoughDiamonds);
        DalEvent<PunchDiamondButton>.Unregister(OnPunchDiamond);
        // Disabling stops the shake coroutine, so its handle and the tilt are cleared here.
        noDiamondEffect = null;
        transform.rotation = Quaternion.Euler(0, 0, 0);
    }

    void OnNotEnoughDiamonds()
    {
        if (doNoDiamondEffect == false)
            return;

        if (noDiamondEffect == null)
            noDiamondEffect = StartCoroutine(NoDiamondEffect());
    }

    /// <summary>
    /// Tilts between -5 and 5 degrees in 0.2 second ping-pong cycles, and the callback keeps
    /// returning true while the transform exists and the diamond count still equals the value
    /// captured at the start; afterwards the rotation is reset to upright.
    /// </summary>
    IEnumerator NoDiamondEffect()
    {
        int nDiamond = TornevelData.NumberOfDiamonds;
        DalInterpolation rotationInter = new DalInterpolation(-5, 5, DalEasing.SmoothStart3Stop3);
        yield return DalCoroutines.PlayAnimationLoopRepeat(0.2f, (float nTime, int counter) =>
        {
            float angle = rotationInter.InterpolatePingPong(nTime, counter);
            transform.rotation = Quaternion.Euler(0, 0, angle);
            return transform != null && nDiamond == TornevelData.NumberOfDiamonds;
        });

        if (transform != null)
            transform.rotation = Quaternion.Euler(0, 0, 0);

        // Clearing the handle lets the next NotEnoughDiamondsEvent start a fresh shake.
        noDiamondEffect = null;
    }

    #region feedback effect

    public class NotEnoughDiamondsEvent : DalEvent<NotEnoughDiamondsEvent>
    {
    }

    public class PunchDiamondButton : DalEvent<PunchDiamondButton>
    {
    }

    private DG.Tweening.Tween diamondPunch = null;

    void OnPunchDiamond()
    {
        // Completing an active punch snaps it to its end state first, so the new punch starts from
        // the settled scale instead of stacking on a half-finished one.
        if (diamondPunch != null && diamondPunch.IsActive())
            diamondPunch.Complete();

        diamondPunch = transform.DOPunchScale(Vector3.one * 0.1f, 0.15f, 10);
    }

    #endregion
}
