/*
 * Turns taps into fires on a shape group. Each frame it reads new touches, or a mouse click, that
 * are not over UI, converts the screen position to world space, and lights the nearest line point
 * if it lies within TouchRange. Each ignition spends one of a limited number of fires, and the new
 * count and the ignition position are broadcast through events. Awake links this manager to its
 * shape group, and Start broadcasts the initial count.
 */
using Pelnelin;
using UnityEngine;
using UnityEngine.EventSystems;

public class FireManager : MonoBehaviour
{
    public class EventFireNumberChange : DalEvent<EventFireNumberChange, int>
    {
    }

    public class EventFireStarted : DalEvent<EventFireStarted, Vector2>
    {
    }

    public const float TouchRange = 0.5f;

    public ShapeGroup.Id groupId;
    ShapeGroup shapeGroup;

    public int numberOfFires = 3;

    void Awake()
    {
        shapeGroup = ShapeGroup.GetShapeGroup(groupId, true);
        shapeGroup.FireManager = this;
    }

    void Start()
    {
        DalEvent<EventFireNumberChange, int>.Fire(numberOfFires);
    }

    void Update()
    {
        // Input is ignored entirely while a scene transition is flagged.
        if (CustomSceneManager.TransitionFlag)
            return;

        if (Application.isMobilePlatform)
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                Touch touch = Input.GetTouch(i);

                // Only the Began phase counts, so a held finger lights at most one fire; touches
                // over UI are filtered by their finger id.
                if (touch.phase == TouchPhase.Began && IsOnUI(touch.fingerId) == false)
                    HandleTouch(touch.position);
            }
        }
        else if (Input.GetMouseButtonDown(0) && IsOnUI() == false)
        {
            HandleTouch(Input.mousePosition);
        }
    }

    /// <summary>
    /// Returns true only when a fire was actually lit and one was spent.
    /// </summary>
    public bool HandleTouch(Vector2 screenPos)
    {
        if (numberOfFires <= 0)
        {
            // Broadcasts -1 instead of a count to signal an attempt with no fires left; nothing is
            // lit.
            DalEvent<EventFireNumberChange, int>.Fire(-1);
            return false;
        }

        //here I should not proceed if the player is editing some shape
        //because it can be (probably?) the case that the player clicks on a shape being edited and that shape is burning
        if (ShapeTransformController.activeControllerNumber > 0)
            return false;

        // Only x and y of the world point are used after the conversion to Vector2.
        Vector2 pos = Camera.main.ScreenToWorldPoint(screenPos);

        LinePoint closestPoint = shapeGroup.GetClosestLine(pos, true);
        if (closestPoint != null)
        {
            float distance = (closestPoint.pos - pos).magnitude;

            // For example, a tap 0.4 units from the nearest point lights it, while 0.5 or more
            // does nothing and spends no fire.
            if (distance < TouchRange)
            {
                closestPoint.StartFire();
                numberOfFires--;
                DalEvent<EventFireNumberChange, int>.Fire(numberOfFires);

                DalEvent<EventFireStarted, Vector2>.Fire(closestPoint.pos);
                SoundEffectController.TouchSound(closestPoint.pos);

                VibrationManager.Instance.TriggerMediumImpact();

                // The first two levels of this pack also report the tap to analytics.
                if (CustomSceneManager.CurrentPack == "journey_pack")
                {
                    switch (CustomSceneManager.CurrentLevel)
                    {
                        case 1:
                            FirebaseSDKManager.BurnTap1();
                            break;
                        case 2:
                            FirebaseSDKManager.BurnTap2();
                            break;
                    }
                }

                return true;
            }
        }

        return false;
    }

    bool IsOnUI(int fingerId = -1)
    {
        if (EventSystem.current != null)
        {
            // A finger id of -1 checks the mouse pointer; any other value checks that touch.
            if (fingerId == -1)
                return EventSystem.current.IsPointerOverGameObject();
            else
                return EventSystem.current.IsPointerOverGameObject(fingerId);
        }

        return false;
    }
}
