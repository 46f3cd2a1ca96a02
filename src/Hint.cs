using System;
using Pelnelin;
using UnityEngine;

/// <summary>
/// Marks where the next fire of a level's solution goes. Hidden until hints are shown; it appears
/// once the previous hint was used, its delay has passed and no transform handle hint is left,
/// and it is used when a fire starts on it.
/// </summary>
public class Hint : MonoBehaviour
{
    public class EventShow : DalEvent<EventShow>
    {
    }

    /// <summary>
    /// Same reach as a tap.
    /// </summary>
    const float Range = FireManager.TouchRange;

    public GameObject hintBorder;
    public GameObject hintCenter;

    [NonSerialized] public Hint previous;
    [NonSerialized] public float delay;

    bool shown;
    bool used;
    float usedTime;

    public bool Active { get { return shown && Due; } }

    bool Due
    {
        get
        {
            return !used && ShapeTransformControllerHint.NumberOfIncompleteHints == 0
                && (previous == null || (previous.used && Time.time - previous.usedTime >= delay));
        }
    }

    void Awake()
    {
        SetVisible(false);
    }

    void OnEnable()
    {
        DalEvent<EventShow>.Register(OnShow);
        DalEvent<FireManager.EventFireStarted, Vector2>.Register(OnFireStarted);
    }

    void OnDisable()
    {
        DalEvent<EventShow>.Unregister(OnShow);
        DalEvent<FireManager.EventFireStarted, Vector2>.Unregister(OnFireStarted);
    }

    void OnShow()
    {
        shown = true;
    }

    void OnFireStarted(Vector2 pos)
    {
        if (Due && ((Vector2)transform.position - pos).magnitude < Range)
        {
            used = true;
            usedTime = Time.time;
        }
    }

    void Update()
    {
        SetVisible(Active);
    }

    void SetVisible(bool visible)
    {
        hintBorder.SetActive(visible);
        hintCenter.SetActive(visible);
    }
}
