using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level as JsonUtility reads it. Positions are local to the level's parent, rotations in
/// degrees.
/// </summary>
[Serializable]
public class LevelData
{
    public int levelNo;
    public int numberOfFires = 1;
    public List<ShapeData> shapes = new List<ShapeData>();
    /// <summary>
    /// In the order they are tapped.
    /// </summary>
    public List<HintData> hints = new List<HintData>();
    public List<HandleData> handles = new List<HandleData>();

    [Serializable]
    public class ShapeData
    {
        public Vector2 position;
        public float rotation;
        public float scale = 1;
        public List<Vector2> nodes = new List<Vector2>();
        /// <summary>
        /// Node index pairs; when empty the nodes form one closed loop in order.
        /// </summary>
        public List<int> edges = new List<int>();
        public bool generatorFlame;
        public bool nonFlammable;
        public bool secondaryLine;
    }

    [Serializable]
    public class HintData
    {
        public Vector2 position;
        /// <summary>
        /// Seconds after the previous hint was used before this one is due.
        /// </summary>
        public float delay;
    }

    [Serializable]
    public class HandleData
    {
        public ShapeTransformController.Type type;
        /// <summary>
        /// Index into shapes of the shape the handle drives.
        /// </summary>
        public int shape;
        public Vector2 position;
        public Vector2 requiredPos;
        public float requiredScale = 1;
        public float requiredRotation;
    }
}
