/*
 * Scene singleton that emits fire particles at line points and drives the explosion particles by
 * hand. Each explosion registers an ExplosionInfo, and its index in explosionInfos becomes its id.
 * In LateUpdate each new info emits a ring of particles, and each particle is tagged with custom
 * data holding the explosion id and an angle. Every frame each particle is then placed from its
 * explosion's shared state: on the ring at the current radius, pulled toward a merge point, or
 * drawn back to the centre when absorbed. A theme change replaces the whole controller with the
 * new theme's prefab.
 */
using Pelnelin;
using System.Collections.Generic;
using UnityEngine;

[UnitySingleton(UnitySingletonAttribute.Type.ExistsInScene)]
public class ParticleController : UnitySingleton<ParticleController>
{
    /// <summary>
    /// A static scratch list that is cleared and reused every LateUpdate instead of being allocated
    /// each frame.
    /// </summary>
    readonly static List<Vector4> customData = new List<Vector4>();

    public ParticleSystem burningParticleSystem;
    public ParticleSystem generatorParticleSystem;

    float burningParticleSystemRotationOffset;
    float generatorParticleSystemRotationOffset;

    public ParticleSystem explotionParticleSystem;
    /// <summary>
    /// Sized to the system's maximum particle count so that GetParticles can copy every live
    /// particle.
    /// </summary>
    ParticleSystem.Particle[] explosionParticles;

    /// <summary>
    /// Entries are only ever added in this class, so each id stays a valid index into the list.
    /// </summary>
    public List<ExplosionInfo> explosionInfos = new List<ExplosionInfo>();

    protected override void OnAwake()
    {
        explosionParticles = new ParticleSystem.Particle[explotionParticleSystem.main.maxParticles];

        var burningShape = burningParticleSystem.shape;
        // Half the emitter arc is kept so the rotation can be offset by it, which centres the arc
        // on the computed angle instead of starting the arc there.
        burningParticleSystemRotationOffset = burningShape.arc / 2;

        var generatorShape = generatorParticleSystem.shape;
        generatorParticleSystemRotationOffset = generatorShape.arc / 2;

        burningParticleSystem.GetComponent<Renderer>().sortingLayerName = "FireParticles";
        generatorParticleSystem.GetComponent<Renderer>().sortingLayerName = "FireParticles";
        explotionParticleSystem.GetComponent<Renderer>().sortingLayerName = "FireParticles";

        Debug.Log("Particle Controller");
    }

    public int burningParticleCount = 10;
    public int generatorParticleCount = 10;

    public void EmitBurningParticles(Vector2 pos, Vector2 dir, FireType fireType)
    {
        if (fireType == FireType.Normal)
        {
            burningParticleSystem.transform.position = pos;
            burningParticleSystem.transform.rotation = Quaternion.Euler(0, 0, Vector2.SignedAngle(Vector2.up, dir) - 90 - burningParticleSystemRotationOffset);
            burningParticleSystem.Emit(burningParticleCount);
        }
        else if (fireType == FireType.Generator)
        {
            generatorParticleSystem.transform.position = pos;
            generatorParticleSystem.transform.rotation = Quaternion.Euler(0, 0, Vector2.SignedAngle(Vector2.up, dir) - 90 - generatorParticleSystemRotationOffset);
            generatorParticleSystem.Emit(generatorParticleCount);
        }
        else
        {
            Debug.LogError("Undefined particle type");
        }
    }

    /// <summary>
    /// Unlike the overload above, this one takes an explicit count and applies no half-arc offset.
    /// </summary>
    public void EmitBurningParticles(Vector2 pos, Vector2 dir, FireType fireType, int count)
    {
        if (fireType == FireType.Normal)
        {
            burningParticleSystem.transform.position = pos;
            burningParticleSystem.transform.rotation = Quaternion.Euler(0, 0, Vector2.SignedAngle(Vector2.up, dir) - 90);
            burningParticleSystem.Emit(count);
        }
        else if (fireType == FireType.Generator)
        {
            generatorParticleSystem.transform.position = pos;
            generatorParticleSystem.transform.rotation = Quaternion.Euler(0, 0, Vector2.SignedAngle(Vector2.up, dir) - 90);
            generatorParticleSystem.Emit(count);
        }
        else
        {
            Debug.LogError("Undefined particle type");
        }
    }

    public int explotionParticleCount = 100;

    public ExplosionInfo EmitExplosionParticles(Vector2 center, FireType fire)
    {
        // The id is the count before the Add, so it equals the new entry's index; for example, the
        // third explosion gets id 2.
        ExplosionInfo expInfo = new ExplosionInfo(explosionInfos.Count, center, fire);
        explosionInfos.Add(expInfo);
        return expInfo;
    }

    public void GetExpInfos(List<ExplosionInfo> expList)
    {
        expList.AddRange(explosionInfos);
    }

    bool finalExpSent = false;

    void LateUpdate()
    {
        customData.Clear();

        // Reads back one entry per live particle. Entries for newly emitted particles are appended
        // after these, so customData index i pairs with particle i from GetParticles.
        explotionParticleSystem.GetCustomParticleData(customData, ParticleSystemCustomData.Custom1);

        for (int i = 0; i < explosionInfos.Count; i++)
        {
            var expInfo = explosionInfos[i];
            if (!expInfo.emitted)
            {
                expInfo.emitted = true;
                explotionParticleSystem.transform.position = expInfo.center;
                explotionParticleSystem.Emit(explotionParticleCount);

                // The angles are spaced evenly; with 100 particles the step is 3.6 degrees, giving
                // angles 0 to 356.4.
                var step = 360f / explotionParticleCount;
                var current = 0f;
                for (int j = 0; j < explotionParticleCount; j++)
                {
                    // x holds the explosion id used to look up its info, and y holds the
                    // particle's angle in degrees.
                    customData.Add(new Vector4(expInfo.id, current, 0, 0));
                    current += step;
                }

                // Once any final explosion has been emitted, this stays true and the loop below
                // leaves every particle to the system's own simulation.
                finalExpSent = finalExpSent || expInfo.final;
            }
        }

        var numberOfExplosionParticle = explotionParticleSystem.GetParticles(explosionParticles);

        for (int i = 0; i < numberOfExplosionParticle; i++)
        {
            var data = customData[i];
            var expInfo = explosionInfos[(int)data.x];

            if (finalExpSent)
                continue;

            if (expInfo.absorbed)
            {
                Vector2 dir = expInfo.center - (Vector2)explosionParticles[i].position;
                // While absorbed, the remaining time runs from 0.5 to 0, so doubling it gives a
                // factor from 1 to 0 that slides the particle from its position to the centre; at
                // 0.25 it sits halfway.
                Vector2 pos = Vector3.Lerp(expInfo.center, explosionParticles[i].position, expInfo.remainingNormalizedTime * 2);
                var particleSize = explosionParticles[i].GetCurrentSize(explotionParticleSystem);
                pos += dir * particleSize / 2;

                // Remaining lifetime is set to the shared value, so the particles expire as the
                // explosion's time reaches 0.
                explosionParticles[i].remainingLifetime = expInfo.remainingNormalizedTime;
                explosionParticles[i].position = pos;
            }
            else if (expInfo.merge)
            {
                // The angle in degrees modulo the number of merge points picks a target; with the
                // single merge point Explosion sets, every particle heads to it.
                int index = (int)data.y % expInfo.mergePos.Length;
                Vector2 mergeTarget = expInfo.mergePos[index];
                explosionParticles[i].remainingLifetime = expInfo.remainingNormalizedTime;
                explosionParticles[i].position = Vector3.LerpUnclamped(mergeTarget, explosionParticles[i].position, expInfo.remainingNormalizedTime * 2);
            }
            else
            {
                float angle = data.y * Mathf.Deg2Rad;
                Vector2 dir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)).normalized;
                var particleSize = explosionParticles[i].GetCurrentSize(explotionParticleSystem);
                // Inset by half the particle size so the particle's outer edge sits on the radius;
                // for example, radius 1.0 and size 0.2 put the centre at 0.9.
                Vector2 pos = expInfo.center + dir * (expInfo.radius - particleSize / 2);
                explosionParticles[i].position = pos;
                explosionParticles[i].remainingLifetime = expInfo.remainingNormalizedTime;
            }
        }

        // Writing the list back stores the tags of newly emitted particles so the next frame can
        // read them.
        explotionParticleSystem.SetCustomParticleData(customData, ParticleSystemCustomData.Custom1);
        explotionParticleSystem.SetParticles(explosionParticles, numberOfExplosionParticle);
    }

    void OnEnable()
    {
        GameThemeManager.EventThemeChange += OnThemeChanged;
    }

    void OnDisable()
    {
        GameThemeManager.EventThemeChange -= OnThemeChanged;
    }

    void OnThemeChanged()
    {
        // Destroyed immediately rather than at the end of the frame, so the old controller is gone
        // before the new theme's prefab is instantiated.
        DestroyImmediate(gameObject);
        Instantiate(GameThemeManager.Theme.particleControllerPrefab);
    }
}
