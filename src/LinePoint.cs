using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A point on a shape's line, in the shape's local space. Lit points are burnt and no longer
/// count as line.
/// </summary>
public class LinePoint
{
    public readonly ShapeBehaviour shape;
    public readonly Vector2 local;
    public readonly List<LineSegment> segments = new List<LineSegment>();
    public bool lit;
    public int litStep;

    public LinePoint(ShapeBehaviour shape, Vector2 local)
    {
        this.shape = shape;
        this.local = local;
    }

    /// <summary>
    /// World position now, following the shape's transform.
    /// </summary>
    public Vector2 pos { get { return shape.transform.TransformPoint(local); } }

    public void StartFire()
    {
        shape.Ignite(this);
    }
}

/// <summary>
/// Piece of line between two neighbouring points. startBurnt and endBurnt are the burnt fractions
/// from each end.
/// </summary>
public class LineSegment
{
    public readonly LinePoint start;
    public readonly LinePoint end;
    public float startBurnt;
    public float endBurnt;
    public bool done;

    public LineSegment(LinePoint start, LinePoint end)
    {
        this.start = start;
        this.end = end;
        start.segments.Add(this);
        end.segments.Add(this);
    }
}
