using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Line drawing in local space: nodes joined by edges. Edges are kept as node index pairs.
/// </summary>
[Serializable]
public class Shape
{
    public List<Node> nodes = new List<Node>();
    public List<int> edges = new List<int>();

    public Node AddNode(Vector2 pos)
    {
        var node = new Node { pos = pos, index = nodes.Count };
        nodes.Add(node);
        return node;
    }

    public void AddEdge(Node n1, Node n2)
    {
        edges.Add(n1.index);
        edges.Add(n2.index);
    }
}

[Serializable]
public class Node
{
    public Vector2 pos;
    public int index;
}
