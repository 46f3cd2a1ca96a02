/*
 * Builds Shape graphs of nodes and edges centred on the origin, and wraps a shape in a GameObject.
 * Each creator places nodes with shape.AddNode and keeps the returned nodes in lists. It then
 * links them with AddEdge. Closed outlines join the last node back to the first through a modulo
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ShapeGeneration
{
    public static GameObject CreateShapeObject(Vector2 pos, Shape s)
    {
        var shapeObject = new GameObject("Shape");
        // The object stays inactive until the shape is assigned, so ShapeBehaviour's Awake and
        // OnEnable run only after shape and position are set.
        shapeObject.SetActive(false);

        var sb = shapeObject.AddComponent<ShapeBehaviour>();
        sb.shape = s;
        sb.transform.position = pos;

        shapeObject.SetActive(true);
        return shapeObject;
    }

    public static Shape CreateCircle(int numberOfPoints)
    {
         #region default

        // Each step turns the direction by 360/numberOfPoints degrees about z. With 4 points the
        // unit-radius nodes fall at up, left, down and right, going counterclockwise.
        var rotationQuaternion = Quaternion.Euler(0, 0, 360f / numberOfPoints);
        Vector2 centerPos = Vector2.zero;
        Vector2 startNodeDir = Vector2.up;
        #endregion

        var shape = new Shape();
        var listNodes = new List<Node>();

        for (int i = 0; i < numberOfPoints; i++)
        {
            var pos = centerPos + startNodeDir;
            startNodeDir = rotationQuaternion * startNodeDir;
            listNodes.Add(shape.AddNode(pos));
        }

        for (int i = 0; i < numberOfPoints; i++)
        {
            var n1 = listNodes[i];
            // (i + 1) % numberOfPoints wraps the last index to 0, closing the loop.
            var n2 = listNodes[(i + 1) % numberOfPoints];
            shape.AddEdge(n1, n2);
        }
        return shape;
    }

    public static Shape CreateRectangular(float width, float height)
    {
        var shape = new Shape();

        // Corners run top-left, top-right, bottom-right, bottom-left, so the four edges trace the
        // border clockwise. A 2 by 1 rectangle gets corners at (±1, ±0.5).
        var n1 = shape.AddNode(new Vector2(-width / 2, height / 2));
        var n2 = shape.AddNode(new Vector2(width / 2, height / 2));
        var n3 = shape.AddNode(new Vector2(width / 2, -height / 2));
        var n4 = shape.AddNode(new Vector2(-width / 2, -height / 2));

        shape.AddEdge(n1, n2);
        shape.AddEdge(n2, n3);
        shape.AddEdge(n3, n4);
        shape.AddEdge(n4, n1);

        return shape;
    }

    public static Shape CreateShell(int numberOfPoints)
    {
        #region default
        var rotationQuaternion = Quaternion.Euler(0, 0, 360f / numberOfPoints);
        var linearDec = 1f / numberOfPoints;
        Vector2 centerPos = Vector2.zero;
        var currentRadius = 1f;
        var currentRotation = Quaternion.Euler(0, 0, 0);
        #endregion

        var shape = new Shape();
        var listNodes = new List<Node>();

        for (int i = 0; i < numberOfPoints; i++)
        {
            // The radius shrinks before each node is placed. With 4 points the radii are 0.75,
            // 0.5, 0.25 and 0, so the last node sits on the centre. The closing edge then joins it
            // back to the outermost node.
            currentRadius -= linearDec;
            var pos = centerPos + currentRadius * (Vector2)(currentRotation * Vector3.up).normalized;
            currentRotation = rotationQuaternion * currentRotation;
            listNodes.Add(shape.AddNode(pos));
        }

        for (int i = 0; i < numberOfPoints; i++)
        {
            var n1 = listNodes[i];
            var n2 = listNodes[(i + 1) % numberOfPoints];
            shape.AddEdge(n1, n2);
        }

        return shape;
    }

    public static Shape CreateSpiral(int numberOfRotation, int numberOfPoints)
    {
        #region default

        float degreePerPoint = 360f / numberOfPoints;
        var angle = 0f;

        
        // Over all numberOfPoints*numberOfRotation nodes the radius falls by 1 in total. With 2
        // rotations of 6 points the step is 1/12 and outsideR starts at 1 + 1/12. Both rails
        // shrink by the same step, so the band keeps its 1/12 width, and the last inner node lands
        // at radius 1/12.
        float radiusLinearDec = 1f / ((float)numberOfPoints * numberOfRotation);
        var insideR = 1f;
        var outsideR = insideR + radiusLinearDec * numberOfPoints / 6f;

        #endregion

        var shape = new Shape();
        var listInsideNodes = new List<Node>();
        var listOutsideNodes = new List<Node>();

        for (int j = 0; j < numberOfRotation; j++)
            for (int i = 0; i < numberOfPoints; i++)
            {
                var inPos = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)).normalized * insideR;
                listInsideNodes.Add(shape.AddNode(inPos));

                var outPos = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)).normalized * outsideR;
                listOutsideNodes.Add(shape.AddNode(outPos));

                insideR -= radiusLinearDec;
                outsideR -= radiusLinearDec;
                // Cos and Sin take radians, hence the Deg2Rad conversion of the per-point step.
                angle += degreePerPoint * Mathf.Deg2Rad;
            }

        // Only the two ends get a radial edge. Together with the inner and outer rails chained
        // below, they form one closed band outline.
        shape.AddEdge(listInsideNodes[0], listOutsideNodes[0]);
        shape.AddEdge(listInsideNodes[listInsideNodes.Count - 1],
            listOutsideNodes[listOutsideNodes.Count - 1]);

        for (int i = 0; i < listInsideNodes.Count - 1; i++)
        {
            shape.AddEdge(listInsideNodes[i], listInsideNodes[i + 1]);
            shape.AddEdge(listOutsideNodes[i], listOutsideNodes[i + 1]);
        }
            
        return shape;
    }


    public static Shape CreateStar(float innerRadiusMultiplier, int numberOfPoints)
    {
        #region default
        var degreePerPoint = 360f / numberOfPoints;

        var angle = 0f;
        var outsideRadius = 1f;
        var insideRadius = innerRadiusMultiplier * outsideRadius;
        #endregion

        var shape = new Shape();
        var listOutsideNodes = new List<Node>();
        var listInsideNodes = new List<Node>();

        for (var i = 0; i < numberOfPoints; i++)
        {
            var outDir = Quaternion.Euler(0, 0, angle) * Vector2.right;
            var outPos = outDir.normalized * outsideRadius;
            listOutsideNodes.Add(shape.AddNode(outPos));

            // Inner nodes sit half a step ahead of each tip. With 5 points the tips fall at 0°,
            // 72°, … and the inner nodes at 36°, 108°, …
            var inDir = Quaternion.Euler(0, 0, angle + degreePerPoint / 2) * Vector2.right;
            var inPos = inDir.normalized * insideRadius;
            listInsideNodes.Add(shape.AddNode(inPos));
            angle += degreePerPoint;
        }

        for (var i = 0; i < listOutsideNodes.Count; i++)
        {
            // Each tip links to the inner node before it, wrapping index -1 to the last one, and
            // to the inner node after it. That gives 2*numberOfPoints edges around the star.
            var inNodeIndex = i - 1;
            if (inNodeIndex < 0)
                inNodeIndex = listInsideNodes.Count - 1;

            shape.AddEdge(listOutsideNodes[i], listInsideNodes[inNodeIndex]);
            shape.AddEdge(listOutsideNodes[i], listInsideNodes[i]);
        }

        return shape;
    }
}
