using System.Collections.Generic;
using Pelnelin;
using UnityEngine;

/// <summary>
/// Burnable line shape. Its edges become points spaced along the lines; fire started on a point
/// runs both ways at a steady world speed, through shared nodes, and burnt parts vanish. When
/// nothing is left the shape explodes and destroys itself.
/// </summary>
public class ShapeBehaviour : MonoBehaviour
{
    public class EventClear : DalEvent<EventClear, ShapeBehaviour>
    {
    }

    const float PointSpacing = 0.05f;
    /// <summary>
    /// World units per second, stepped in FixedUpdate.
    /// </summary>
    const float FireSpeed = 2f;

    public Shape shape;
    public ShapeGroup.Id groupId;
    public bool generatorFlame;
    public bool nonFlammable;
    public bool secondaryLine;

    public readonly List<LinePoint> points = new List<LinePoint>();
    public readonly List<LineSegment> alive = new List<LineSegment>();
    readonly List<List<LineSegment>> edgeSegments = new List<List<LineSegment>>();
    bool built;
    bool cleared;
    int step;
    ShapeGroup group;
    OneTimeScaleMovement growth;
    Matrix4x4 matrix;

    FireType FireType { get { return generatorFlame ? FireType.Generator : FireType.Normal; } }

    void OnEnable()
    {
        Build();
        growth = GetComponent<OneTimeScaleMovement>();
        group = ShapeGroup.GetShapeGroup(groupId);
        group.Add(this);
    }

    void Start()
    {
        Build();
    }

    void OnDisable()
    {
        group.Remove(this);
    }

    void Build()
    {
        if (built || shape == null)
            return;
        built = true;

        var nodePoints = new LinePoint[shape.nodes.Count];
        for (int i = 0; i + 1 < shape.edges.Count; i += 2)
        {
            int ia = shape.edges[i], ib = shape.edges[i + 1];
            Vector2 pa = shape.nodes[ia].pos, pb = shape.nodes[ib].pos;
            if (nodePoints[ia] == null)
                nodePoints[ia] = NewPoint(pa);
            if (nodePoints[ib] == null)
                nodePoints[ib] = NewPoint(pb);
            var start = nodePoints[ia];
            var end = nodePoints[ib];

            // Evenly spaced, at most PointSpacing apart in local units.
            int n = Mathf.Max(1, Mathf.CeilToInt((pb - pa).magnitude / PointSpacing));
            var list = new List<LineSegment>();
            var prev = start;
            for (int k = 1; k <= n; k++)
            {
                var p = k == n ? end : NewPoint(Vector2.Lerp(pa, pb, (float)k / n));
                var segment = new LineSegment(prev, p);
                list.Add(segment);
                alive.Add(segment);
                prev = p;
            }
            edgeSegments.Add(list);
        }
    }

    LinePoint NewPoint(Vector2 local)
    {
        var p = new LinePoint(this, local);
        points.Add(p);
        return p;
    }

    Vector2 World(LinePoint p)
    {
        return matrix.MultiplyPoint3x4(p.local);
    }

    public void Ignite(LinePoint p)
    {
        if (p.lit || !isActiveAndEnabled)
            return;
        matrix = transform.localToWorldMatrix;
        Light(p, 0);
    }

    void Light(LinePoint p, float distance)
    {
        p.lit = true;
        p.litStep = step;
        foreach (var segment in p.segments)
            Advance(segment, p, distance);
    }

    /// <summary>
    /// Burns distance world units into the segment from one end. Whatever is left over when the
    /// fire reaches an unlit end carries on past it.
    /// </summary>
    void Advance(LineSegment s, LinePoint from, float distance)
    {
        if (s.done || distance <= 0)
            return;
        float length = Mathf.Max((World(s.end) - World(s.start)).magnitude, 0.0001f);
        if (from == s.start)
            s.startBurnt += distance / length;
        else
            s.endBurnt += distance / length;

        if (s.startBurnt + s.endBurnt >= 1)
        {
            s.done = true;
            var other = from == s.start ? s.end : s.start;
            if (!other.lit)
                Light(other, (s.startBurnt + s.endBurnt - 1) * length);
        }
    }

    void FixedUpdate()
    {
        if (GameState.Paused || alive.Count == 0)
            return;

        step++;
        matrix = transform.localToWorldMatrix;
        float distance = FireSpeed * Time.fixedDeltaTime;
        int count = alive.Count;
        for (int i = 0; i < count; i++)
        {
            var s = alive[i];
            // Points lit during this step already got their share through the carry-over.
            if (s.start.lit && s.start.litStep < step)
                Advance(s, s.start, distance);
            if (s.end.lit && s.end.litStep < step)
                Advance(s, s.end, distance);
        }
        alive.RemoveAll(s => s.done);

        if (GetNumberOfBurningPoints() == 0)
            return;
        var particles = ParticleController.Instance;
        foreach (var s in alive)
        {
            Vector2 a = World(s.start), b = World(s.end);
            if (s.start.lit)
                particles.EmitBurningParticles(Vector2.Lerp(a, b, s.startBurnt), b - a, FireType);
            if (s.end.lit)
                particles.EmitBurningParticles(Vector2.Lerp(b, a, s.endBurnt), a - b, FireType);
        }
    }

    void Update()
    {
        if (edgeSegments.Count == 0)
            return;
        if (alive.Count == 0)
        {
            if (!cleared)
                Clear();
            return;
        }
        Draw();
    }

    /// <summary>
    /// Runs in Update, so the explosion's ring and expansion both start on the next fixed step.
    /// </summary>
    void Clear()
    {
        cleared = true;
        enabled = false;

        var explosion = Instantiate(Resources.Load("Explosion") as GameObject);
        explosion.transform.position = transform.position;
        explosion.GetComponent<Explosion>().Setup(FireType, group);

        DalEvent<EventClear, ShapeBehaviour>.Fire(this);
        Destroy(this);
    }

    /// <summary>
    /// Submits the unburnt pieces, merging untouched runs of an edge into one line.
    /// </summary>
    void Draw()
    {
        var drawer = LineDrawer.Instance;
        int type = drawer.GetLineTypeIdx(this);
        matrix = transform.localToWorldMatrix;

        foreach (var edge in edgeSegments)
        {
            bool run = false;
            Vector2 runStart = Vector2.zero, runEnd = Vector2.zero;
            foreach (var s in edge)
            {
                if (s.done)
                {
                    if (run)
                        AddLine(drawer, type, runStart, runEnd);
                    run = false;
                    continue;
                }
                Vector2 a = World(s.start), b = World(s.end);
                if (s.startBurnt == 0 && s.endBurnt == 0)
                {
                    if (!run)
                        runStart = a;
                    run = true;
                    runEnd = b;
                    continue;
                }
                if (run)
                    AddLine(drawer, type, runStart, runEnd);
                run = false;
                AddLine(drawer, type, Vector2.Lerp(a, b, s.startBurnt), Vector2.Lerp(a, b, 1 - s.endBurnt));
            }
            if (run)
                AddLine(drawer, type, runStart, runEnd);
        }
    }

    static void AddLine(LineDrawer drawer, int type, Vector2 p1, Vector2 p2)
    {
        var dir = (p2 - p1).normalized;
        var normal = new Vector2(-dir.y, dir.x);
        drawer.AddLineDrawRequest(type, p1, p2, normal, normal);
    }

    /// <summary>
    /// Unburnt line length in world units.
    /// </summary>
    public float GetLength()
    {
        matrix = transform.localToWorldMatrix;
        float length = 0;
        foreach (var s in alive)
            length += (World(s.end) - World(s.start)).magnitude * Mathf.Max(0, 1 - s.startBurnt - s.endBurnt);
        return length;
    }

    /// <summary>
    /// Fire fronts: one per lit end of an unburnt segment.
    /// </summary>
    public int GetNumberOfBurningPoints()
    {
        int n = 0;
        foreach (var s in alive)
        {
            if (s.start.lit)
                n++;
            if (s.end.lit)
                n++;
        }
        return n;
    }

    /// <summary>
    /// A shape still growing (a generator's ring) can't be reached yet, so its own explosion
    /// never lights it.
    /// </summary>
    public LinePoint GetClosestPoint(Vector2 pos, ref float bestSqr)
    {
        LinePoint best = null;
        if (growth != null && growth.enabled)
            return null;
        matrix = transform.localToWorldMatrix;
        foreach (var p in points)
        {
            if (p.lit)
                continue;
            float d = (World(p) - pos).sqrMagnitude;
            if (d < bestSqr)
            {
                bestSqr = d;
                best = p;
            }
        }
        return best;
    }
}
