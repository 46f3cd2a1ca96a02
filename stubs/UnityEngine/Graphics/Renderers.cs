// Stand-in for UnityEngine.Mesh, MeshFilter, Renderer, MeshRenderer, SpriteRenderer and UnityEngine.Rendering.ShadowCastingMode (Unity engine): mesh data is stored and can be read back; nothing is drawn.
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector2[] textureCoordinates = new Vector2[0];
        int[] tris = new int[0];

        public int vertexCount => verts.Length;
        // Like Unity, a vertex array too small for the triangles already set is refused.
        public Vector3[] vertices
        {
            get => (Vector3[])verts.Clone();
            set
            {
                foreach (int i in tris)
                    if (i >= value.Length)
                    {
                        Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
                        return;
                    }
                verts = (Vector3[])value.Clone();
            }
        }

        public int[] triangles
        {
            get => (int[])tris.Clone();
            set
            {
                foreach (int i in value)
                    if (i < 0 || i >= verts.Length)
                    {
                        Debug.LogError($"Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: {value.Length}, VertexCount: {verts.Length}");
                        return;
                    }
                tris = (int[])value.Clone();
            }
        }

        public Vector2[] uv { get => (Vector2[])textureCoordinates.Clone(); set => textureCoordinates = (Vector2[])value.Clone(); }

        public void Clear()
        {
            verts = new Vector3[0];
            textureCoordinates = new Vector2[0];
            tris = new int[0];
        }
    }

    public class MeshFilter : Component
    {
        Mesh ownMesh;
        // Like Unity: the first read of .mesh gives this filter its own mesh.
        public Mesh mesh => ownMesh ??= new Mesh();
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public bool allowOcclusionWhenDynamic { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
