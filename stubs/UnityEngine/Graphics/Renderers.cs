// Stand-in for UnityEngine.Mesh, MeshFilter, Renderer, MeshRenderer, SpriteRenderer and UnityEngine.Rendering.ShadowCastingMode (Unity engine): mesh data is stored and can be read back; nothing is drawn.
using System;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0], norms = new Vector3[0];
        Vector2[] uv0 = new Vector2[0];
        Color[] cols = new Color[0];
        int[] tris = new int[0];
        public Bounds bounds { get; set; }

        public Mesh() { }
        internal Mesh(Mesh m)
        {
            name = m.name; verts = m.verts; norms = m.norms; uv0 = m.uv0; cols = m.cols; tris = m.tris; bounds = m.bounds;
        }

        public int vertexCount => verts.Length;
        public Vector3[] vertices
        {
            get => (Vector3[])verts.Clone();
            set
            {
                value ??= new Vector3[0];
                foreach (int i in tris)
                    if (i >= value.Length) { Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array."); return; }
                verts = (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }
        public int[] triangles
        {
            get => (int[])tris.Clone();
            set
            {
                value ??= new int[0];
                if (value.Length % 3 != 0) { Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3."); return; }
                foreach (int i in value)
                    if (i < 0 || i >= verts.Length) { Debug.LogError($"Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: {value.Length}, VertexCount: {verts.Length}"); return; }
                tris = (int[])value.Clone();
                RecalculateBounds();
            }
        }
        public Vector2[] uv { get => (Vector2[])uv0.Clone(); set => uv0 = Channel(value, uv0, "uv"); }
        public Color[] colors { get => (Color[])cols.Clone(); set => cols = Channel(value, cols, "colors"); }
        public Vector3[] normals { get => (Vector3[])norms.Clone(); set => norms = Channel(value, norms, "normals"); }

        T[] Channel<T>(T[] value, T[] cur, string what)
        {
            value ??= new T[0];
            if (value.Length == 0 || value.Length == verts.Length) return (T[])value.Clone();
            Debug.LogError($"Mesh.{what} is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
            return cur;
        }

        public void MarkDynamic() { }

        public void Clear()
        {
            verts = new Vector3[0]; norms = new Vector3[0]; uv0 = new Vector2[0]; cols = new Color[0]; tris = new int[0];
            bounds = default;
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = default; return; }
            var b = new Bounds(verts[0], Vector3.zero);
            foreach (var v in verts) b.Encapsulate(v);
            bounds = b;
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[verts.Length];
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                var f = Vector3.Cross(verts[tris[i + 1]] - verts[tris[i]], verts[tris[i + 2]] - verts[tris[i]]);
                n[tris[i]] += f; n[tris[i + 1]] += f; n[tris[i + 2]] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            norms = n;
        }
    }

    public class MeshFilter : Component
    {
        Mesh shared;
        bool owned;
        public Mesh sharedMesh { get => shared; set { shared = value; owned = false; } }
        // Like Unity: the first read of .mesh gives this filter its own copy (or a new mesh when none is set).
        public Mesh mesh
        {
            get
            {
                if (!owned || !shared) { shared = shared ? new Mesh(shared) { name = shared.name + " Instance" } : new Mesh(); owned = true; }
                return shared;
            }
            set { shared = value; owned = true; }
        }
    }

    public class Renderer : Component
    {
        Material shared;
        bool owned;
        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Material sharedMaterial { get => shared; set { shared = value; owned = false; } }
        // Like Unity: reading .material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (shared && !owned) { shared = new Material(shared) { name = shared.name + " (Instance)" }; owned = true; }
                return shared;
            }
            set { shared = value; owned = false; }
        }
        public Material[] sharedMaterials { get => shared ? new[] { shared } : new Material[0]; set => sharedMaterial = value.Length > 0 ? value[0] : null; }
        public Material[] materials { get => shared ? new[] { material } : new Material[0]; set => material = value.Length > 0 ? value[0] : null; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public bool allowOcclusionWhenDynamic { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }
}
