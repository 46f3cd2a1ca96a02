using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The enabled shapes that burn together, with the FireManager that lights them. Groups live in a
/// static table; shapes join while enabled, so destroyed scenes leave nothing behind.
/// </summary>
public class ShapeGroup
{
    public enum Id { Default, DailyReward }

    static readonly Dictionary<Id, ShapeGroup> groups = new Dictionary<Id, ShapeGroup>();

    readonly List<ShapeBehaviour> shapes = new List<ShapeBehaviour>();

    public FireManager FireManager { get; set; }

    public static ShapeGroup GetShapeGroup(Id id, bool create = true)
    {
        ShapeGroup group;
        if (!groups.TryGetValue(id, out group) && create)
            groups[id] = group = new ShapeGroup();
        return group;
    }

    public void Add(ShapeBehaviour shape)
    {
        shapes.Add(shape);
    }

    public void Remove(ShapeBehaviour shape)
    {
        shapes.Remove(shape);
    }

    /// <summary>
    /// Nearest unburnt point of any shape; taps pass flammableOnly to skip non-flammable shapes.
    /// </summary>
    public LinePoint GetClosestLine(Vector2 pos, bool flammableOnly = false)
    {
        LinePoint best = null;
        float bestSqr = float.MaxValue;
        foreach (var shape in shapes)
        {
            if (flammableOnly && shape.nonFlammable)
                continue;
            best = shape.GetClosestPoint(pos, ref bestSqr) ?? best;
        }
        return best;
    }

    public bool AnyPoints()
    {
        foreach (var shape in shapes)
            if (shape.alive.Count > 0)
                return true;
        return false;
    }

    public bool AnyBurningPoints()
    {
        return GetNumberOfBurningPoints() > 0;
    }

    public int GetNumberOfBurningPoints()
    {
        int n = 0;
        foreach (var shape in shapes)
            n += shape.GetNumberOfBurningPoints();
        return n;
    }

    public int GetNumberOfShapes()
    {
        return shapes.Count;
    }

    public int GetNumberOfNonFlammableShapes()
    {
        int n = 0;
        foreach (var shape in shapes)
            if (shape.nonFlammable)
                n++;
        return n;
    }
}
