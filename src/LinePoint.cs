using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A point on a shape's line, in the shape's local space. Lit points are burnt and no longer
/// count as line.
/// </summary>
public class LinePoint
{
    public readonly ShapeBehaviour shape;
    internal readonly Vector2 local;
    internal readonly List<LineSegment> segments = new List<LineSegment>();
    internal bool lit;
    internal int litStep;

    internal LinePoint(ShapeBehaviour shape, Vector2 local)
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
/// Piece of line between two neighbouring points. fa and fb are the burnt fractions from each end.
/// </summary>
internal class LineSegment
{
    public readonly LinePoint a, b;
    public float fa, fb;
    public bool done;

    public LineSegment(LinePoint a, LinePoint b)
    {
        this.a = a;
        this.b = b;
        a.segments.Add(this);
        b.segments.Add(this);
    }
}
