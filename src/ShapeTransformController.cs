/*
 * A grab handle that transforms shapeTransform in one of three ways. A press within Radius of its
 * icon takes control. After that, each MovementsPeriodController tick drags the shape with the
 * pointer, turns it, or scales it back and forth, depending on type. While not held, the icon runs
 * an idle animation matching its type. activeControllerNumber counts handles held across all
 * instances. A fire-start event destroys the handle.
 */
using Pelnelin;
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class ShapeTransformController : MonoBehaviour
{
    private const float Radius = 0.5f;
    /// <summary>
    /// Multiplied by Time.fixedDeltaTime on each tick. With a 0.02 s step a tick turns the shape
    /// 0.6° clockwise.
    /// </summary>
    private const float RotationSpeed = -30f;
    private const float ScaleRange = 2;
    private const float ScaleSpeed = 0.5f;

    public static int activeControllerNumber = 0;

    public enum Type { Translate, Scale, Rotate, }
    public Type type;
    public Transform shapeTransform;
    public bool ScaleUp { get; private set; }

    bool control;

    public SpriteRenderer touchSpriteRenderer;
    public Sprite[] iconSprites;

    /// <summary>
    /// The handle's offset from the shape, fixed at Start, so while dragging the shape stays the
    /// same distance from the pointer.
    /// </summary>
    Vector2 relativePosToShape;

    // Scaling
    float scaleMax;
    float scaleMin;
    float currentScale;

    void Start()
    {
        ScaleUp = true;
        currentScale = shapeTransform.localScale.x;
        scaleMin = currentScale;
        // Only the x scale is read. A shape starting at 1 swings between 1 and 3.
        scaleMax = scaleMin + ScaleRange;

        relativePosToShape = transform.position - shapeTransform.position;
        // The sprite is picked by enum value (Translate 0, Scale 1, Rotate 2), so iconSprites must
        // follow that order.
        touchSpriteRenderer.sprite = iconSprites[(int)type];

        // TouchIndicatorEffect
        switch (type)
        {
            case Type.Translate:
                StartCoroutine(TranslateTouchIndicatorEffect());
                break;
            case Type.Rotate:
                StartCoroutine(RotateTouchIndicatorEffect());
                break;
            case Type.Scale:
                StartCoroutine(ScaleTouchIndicatorEffect());
                break;
        }
    }

    IEnumerator ScaleTouchIndicatorEffect()
    {
        var scaleInterpolation = new DalInterpolationV2(
                touchSpriteRenderer.transform.localScale * 0.9f,
                touchSpriteRenderer.transform.localScale * 1.1f,
                DalEasing.SmoothStart2Stop2);

        float timer = 0;
        // timer advances only while the handle is free, so the pulse freezes during a drag and
        // resumes where it stopped.
        yield return DalCoroutines.PlayUpdateLoop(this, () =>
        {
            if (!control)
            {
                touchSpriteRenderer.transform.localScale = scaleInterpolation.InterpolatePingPong(timer);
                timer += Time.deltaTime;
            }
            return true;
        });
    }

    IEnumerator TranslateTouchIndicatorEffect()
    {
        Vector2 localPos = touchSpriteRenderer.transform.localPosition;
        var translateInterpolation = new DalInterpolationV2(
            localPos + Vector2.down * 0.05f,
            localPos + Vector2.up * 0.05f,
            DalEasing.SmoothStart2Stop2);

        float timer = 0;
        yield return DalCoroutines.PlayUpdateLoop(this, () =>
        {
            if (!control)
            {
                touchSpriteRenderer.transform.localPosition = translateInterpolation.InterpolatePingPong(timer);
                timer += Time.deltaTime;
            }
            return true;
        });
    }

    IEnumerator RotateTouchIndicatorEffect()
    {
        var rotationInterpolation = new DalInterpolation(
            0,
            360,
            DalEasing.SmoothStop2);

        // Each 1.5 s cycle spins the icon from 0 to 360 degrees with SmoothStop2 easing. While the
        // handle is held the rotation is left untouched.
        yield return DalCoroutines.PlayAnimationLoopRepeat(1.5f, (nTime, counter) =>
        {
            if (!control)
            {
                touchSpriteRenderer.transform.rotation = 
                Quaternion.Euler(0, 0, rotationInterpolation.Interpolate(nTime));
            }
            return true;
        });
    }

    void Update()
    {
        HandleInput();
    }

    void HandleInput()
    {
        // take control
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 clickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            float dis = (clickPos - (Vector2)touchSpriteRenderer.transform.position).magnitude;
            // Radius is 0.5 world units around the icon. Overlapping handles can each take control
            // from the same click.
            if (dis < Radius)
            {
                control = true;
                activeControllerNumber++;
            }
        }
        // release control
        if (Input.GetMouseButtonUp(0) && control)
        {
            control = false;
            activeControllerNumber--;
        }
    }

    void OnTick (MovementsPeriodController.Tick tick)
    {
        // Transforms apply only on ticks and only while this handle is held.
        if (!control)
            return;
        switch (type)
        {
            case Type.Translate: Move(); break;
            case Type.Rotate: Rotate(); break;
            case Type.Scale: Scale(); break;
        }
    }

    void Move()
    {
        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // The pointer is clamped to Level.LevelBoundRect, so the handle stays inside the bounds.
        // The shape follows at the fixed offset.
        pos.x = Mathf.Clamp(pos.x, Level.LevelBoundRect.min.x, Level.LevelBoundRect.max.x);
        pos.y = Mathf.Clamp(pos.y, Level.LevelBoundRect.min.y, Level.LevelBoundRect.max.y);

        shapeTransform.position = pos - relativePosToShape;
        transform.position = pos;
    }

    void Rotate()
    {
        var currentRotation = shapeTransform.rotation.eulerAngles.z;
        shapeTransform.rotation = Quaternion.Euler(0, 0, currentRotation + Time.fixedDeltaTime * RotationSpeed);
    }

    void Scale()
    {
        if (ScaleUp)
        {
            currentScale += Time.fixedDeltaTime * ScaleSpeed;
            if (currentScale > scaleMax)
            {
                // Overshoot is reflected. With scaleMax 3, a step to 3.01 becomes 2.99 and the
                // direction flips; the lower bound works the same way.
                currentScale = scaleMax - (currentScale - scaleMax);
                ScaleUp = false;
            }
        }
        else
        {
            currentScale -= Time.fixedDeltaTime * ScaleSpeed;
            if (currentScale < scaleMin)
            {
                currentScale = scaleMin + (scaleMin - currentScale);
                ScaleUp = true;
            }
        }

        shapeTransform.localScale = new Vector3(currentScale, currentScale, 1);
    }

    void OnEnable()
    {
        DalEvent<FireManager.EventFireStarted, Vector2>.Register(OnFireStarted);
        UnitySingleton<MovementsPeriodController>.TouchInstance();
        DalEvent<MovementsPeriodController.TickEvent, MovementsPeriodController.Tick>.Register(OnTick);
    }
    void OnDisable()
    {
        DalEvent<FireManager.EventFireStarted, Vector2>.Unregister(OnFireStarted);
        // The mouse-up path can't run once disabled, so a held handle gives up its place in the
        // count here.
        if (control)
            activeControllerNumber--;
        DalEvent<MovementsPeriodController.TickEvent, MovementsPeriodController.Tick>.Unregister(OnTick);
    }

    void OnFireStarted(Vector2 pos)
    {
        Destroy(gameObject);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, Radius);
    }
}
