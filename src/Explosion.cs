/*
 * Drives one expanding explosion ring. Setup plays sound and vibration, registers an ExplosionInfo
 * with the particle controller, and starts a fixed-step coroutine that grows the radius along an
 * animation curve up to MaxRange. Each step writes the radius and the remaining particle time into
 * that shared info, and the particle controller reads it to place this explosion's particles. If
 * the ring reaches the nearest shape line, that point is set on fire and the particles merge
 * toward it; otherwise the ring is absorbed when its time runs out. Either way the object destroys
 * itself, and a static count tracks the enabled instances.
 */
using Pelnelin;
using System.Collections;
using UnityEngine;

public class Explosion : MonoBehaviour
{
    private const float MaxRange = 1.05f;
    private const float GeneratedShapeRadius = 1.075f;
    private const float Duration = 0.55f;

    ExplosionInfo explosionInfo;

    /// <summary>
    /// Counted up in OnEnable and down in OnDisable, so it is the number of enabled explosions;
    /// other scripts poll it for zero.
    /// </summary>
    public static int NumberOfExplotion { get; private set; }

    public AnimationCurve explosionCurve;

    float radius;
    float halfLineWidth;
    ShapeGroup shapeGroup;
    FireType fireType;

    public void Setup(FireType fireType, ShapeGroup shapeGroup)
    {
        this.shapeGroup = shapeGroup;
        this.fireType = fireType;
        // Half the line width is added both to the contact test and to the generated shape's size,
        // so contact counts from the line's edge rather than its centre.
        halfLineWidth = GameThemeManager.Theme.lineWidth / 2;

        // Only generator explosions spawn a 30-segment circle that grows over half the explosion
        // duration.
        if (fireType == FireType.Generator)
            GenerateShape();

        if (TornevelData.SoundOn)
            SoundEffectController.ExpStartSound(transform.position);

        VibrationManager.Instance.TriggerMediumImpact();

        explosionInfo = ParticleController.Instance.EmitExplosionParticles(transform.position, fireType);
        StartCoroutine(StartExpanding(Duration));
    }

    void GenerateShape()
    {
        var shape = new GameObject("GeneratedShape");
        shape.SetActive(false);
        shape.transform.position = transform.position;

        var shapeBehaviour = shape.AddComponent<ShapeBehaviour>();
        shapeBehaviour.shape = ShapeGeneration.CreateCircle(30);

        // The end scale is the fixed radius plus half the line width; for example, a line width of
        // 0.1 gives 1.075 + 0.05 = 1.125.
        var endScale = new Vector3(GeneratedShapeRadius + halfLineWidth, GeneratedShapeRadius + halfLineWidth, 1);
        shape.AddComponent<OneTimeScaleMovement>().Setup(new Vector3(0.01f, 0.01f, 1), endScale, explosionCurve, Duration / 2);
        shape.SetActive(true);
    }

    IEnumerator StartExpanding(float duration)
    {
        // The explosion is marked final when the shape group has no points left at the moment it
        // starts.
        explosionInfo.final = !shapeGroup.AnyPoints();

        // The loop advances by fixedDeltaTime once per physics step, so the expansion follows the
        // fixed timestep rather than the frame rate.
        var wait = new WaitForFixedUpdate();
        yield return wait;

        float timer = 0;
        radius = 0;
        bool remove = true;

        while (timer < duration)
        {
            timer += Time.fixedDeltaTime;
            // For example, at timer 0.275 of 0.55 the curve is evaluated at 0.5; if it returns
            // 0.5, the radius becomes 0.525.
            float normalizedTime = explosionCurve.Evaluate(Mathf.Clamp01(timer / duration));
            radius = Mathf.Lerp(0, MaxRange, normalizedTime);
            explosionInfo.radius = radius;

            var nParticleTime = (timer / duration);

            // Halving maps the expansion onto the first half of the particle lifetime, so the
            // remaining time falls from 1 to 0.5; the removal coroutines then cover 0.5 down to 0.
            nParticleTime = nParticleTime * 0.5f;

            explosionInfo.remainingNormalizedTime = 1 - nParticleTime;

            // The first contact hands the explosion over to RemoveWithContact, and clearing remove
            // skips the absorb path.
            if (CheckContact(out LinePoint point))
            {
                StartCoroutine(RemoveWithContact(point));

                remove = false;
                break;
            }

            yield return wait;
        }

        if (remove)
        {
            bool final = !shapeGroup.AnyPoints();
            StartCoroutine(Remove(final));
        }
    }

    IEnumerator FinalExplosion(float duration)
    {
        explosionInfo = ParticleController.Instance.EmitExplosionParticles(transform.position, fireType);
        explosionInfo.final = true;
        yield return DalCoroutines.WaitFixed(duration);
        StartCoroutine(Remove(true));
    }

    bool CheckContact(out LinePoint point)
    {
        point = shapeGroup.GetClosestLine(transform.position);
        if (point != null)
        {
            var dist = ((Vector2)transform.position - point.pos).magnitude;

            // Contact begins once the radius plus half the line width reaches the distance; for
            // example, with a distance of 0.6 and a half width of 0.05, contact starts at radius
            // 0.55.
            if (radius + halfLineWidth >= dist)
                return true;
        }

        return false;
    }

    IEnumerator RemoveWithContact(LinePoint point)
    {
        VibrationManager.Instance.TriggerLightImpact();

        SoundEffectController.ExpMergeSound(point.pos);
        point.StartFire();

        explosionInfo.merge = true;
        explosionInfo.mergePos = new[] { point.pos };

        float timer = 0;

        // The merge time scales with how far the ring had grown: 0.5 s at full MaxRange, 0.25 s at
        // half range, and with a radius of 0 the loop is skipped.
        float duration = radius / MaxRange * 0.5f;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            var nParticleTime = 0.5f + (timer / duration) * 0.5f;
            explosionInfo.remainingNormalizedTime = 1 - nParticleTime;
            yield return null;
        }
        // Set to exactly zero because the last loop step can stop short of it.
        explosionInfo.remainingNormalizedTime = 0;

        Destroy(gameObject);
    }

    IEnumerator Remove(bool final = false)
    {
        if (!final)
            SoundEffectController.ExpEndSound(transform.position);

        explosionInfo.absorbed = true;

        float timer = 0;
        float duration = 0.5f;

        while (timer < duration)
        {
            // Unlike the merge loop, the time is written before the timer advances, so the first
            // frame still shows 0.5.
            var nParticleTime = 0.5f + (timer / duration) * 0.5f;
            explosionInfo.remainingNormalizedTime = 1 - nParticleTime;
            timer += Time.deltaTime;
            yield return null;
        }
        explosionInfo.remainingNormalizedTime = 0;

        Destroy(gameObject);
    }

    void OnEnable()
    {
        ++NumberOfExplotion;
    }

    void OnDisable()
    {
        --NumberOfExplotion;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
