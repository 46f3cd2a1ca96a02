// Stand-in for Unity's Canvas, CanvasGroup and the UI layout components (Unity UI): settings only, no layout engine.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool overrideSorting;
        public float planeDistance = 100f;

        // Screen-space canvases cover the screen in pixels.
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour { }

    [System.Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public Constraint constraint = Constraint.Flexible;
        [SerializeField] private int m_ConstraintCount = 2;
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Mathf.Max(1, value); } }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit, verticalFit;
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout;
        public float minWidth = -1, minHeight = -1, preferredWidth = -1, preferredHeight = -1;
    }

    public static class LayoutRebuilder
    {
        // No layout engine in the stand-in: sizes and positions are what the scene set.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
