/*
 * Turns a LevelData into live objects under one parent. Each shape becomes an inactive GameObject
 * that gets its ShapeBehaviour and settings before being switched on. Hints are then spawned from
 * the "Hint" prefab, each linked to the one before. Handles are spawned from the
 * "ShapeTransformController" prefab and aimed at shapes by index, so shapes must be built first.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LevelDeserializer
{
    /// <summary>
    /// Builds the level's shapes, its "Hint" prefab instances (chained in order) and its
    /// "ShapeTransformController" prefab instances under parent.
    /// </summary>
    public static void DeserializeLevelParented(LevelData data, Transform parent = null)
    {
        var shapes = new List<ShapeBehaviour>();
        foreach (var sd in data.shapes)
        {
            var shape = new Shape();
            foreach (var pos in sd.nodes)
                shape.AddNode(pos);
            // Explicit index pairs are copied as given; otherwise each node joins the next and the
            // last wraps to the first, so nodes A, B, C give edges A-B, B-C, C-A.
            if (sd.edges.Count > 0)
                shape.edges.AddRange(sd.edges);
            else
                for (int i = 0; i < shape.nodes.Count; i++)
                    shape.AddEdge(shape.nodes[i], shape.nodes[(i + 1) % shape.nodes.Count]);

            var go = new GameObject("Shape");
            // Kept inactive until the fields below are set, because ShapeBehaviour.OnEnable builds
            // its points from shape and would otherwise run with none.
            go.SetActive(false);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = sd.position;
            go.transform.localRotation = Quaternion.Euler(0, 0, sd.rotation);
            go.transform.localScale = new Vector3(sd.scale, sd.scale, 1);

            var sb = go.AddComponent<ShapeBehaviour>();
            sb.shape = shape;
            sb.generatorFlame = sd.generatorFlame;
            sb.nonFlammable = sd.nonFlammable;
            sb.secondaryLine = sd.secondaryLine;
            go.SetActive(true);
            shapes.Add(sb);
        }

        Hint previous = null;
        foreach (var hd in data.hints)
        {
            var hint = Place(Resources.Load("Hint"), parent, hd.position).GetComponent<Hint>();
            hint.previous = previous;
            hint.delay = hd.delay;
            previous = hint;
        }

        foreach (var hd in data.handles)
        {
            var go = Place(Resources.Load("ShapeTransformController"), parent, hd.position);
            var controller = go.GetComponent<ShapeTransformController>();
            controller.type = hd.type;
            // hd.shape indexes this list in data.shapes order; an index outside it throws.
            controller.shapeTransform = shapes[hd.shape].transform;

            var hint = go.GetComponent<ShapeTransformControllerHint>();
            hint.shapeTransformController = controller;
            hint.requiredPos = hd.requiredPos;
            hint.requiredScale = hd.requiredScale;
            hint.requiredRotation = hd.requiredRotation;
        }
    }

    static GameObject Place(Object prefab, Transform parent, Vector2 localPos)
    {
        var go = (GameObject)Object.Instantiate(prefab);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPos;
        return go;
    }
}
