// Stand-in for Unity's Canvas and the UI layout components (Unity UI): settings only, no layout engine.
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

        // Screen-space canvases cover the screen in pixels.
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
    }
}

namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : UIBehaviour
    {
        public int constraintCount = 2;
    }

    public class ContentSizeFitter : UIBehaviour { }
    public class LayoutElement : UIBehaviour { }
}
