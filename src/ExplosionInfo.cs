/*
 * Mutable record shared between one explosion and the particle controller. The explosion writes
 * the radius, the remaining time and the merge or absorbed state, and the controller reads them
 * each frame to place that explosion's particles. The id is the record's index in the controller's
 * list.
 */
using UnityEngine;

public class ExplosionInfo
{
    public Vector2 center;
    public float radius;
    public readonly int id;
    public FireType fireType;
    public bool emitted;
    public Vector2[] mergePos;
    public float remainingNormalizedTime = 1;
    public bool merge;
    public bool absorbed;
    public bool final;

    public ExplosionInfo(int id, Vector2 center, FireType type)
    {
        this.center = center;
        fireType = type;
        this.id = id;
    }
}
