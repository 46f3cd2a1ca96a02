using UnityEngine;
using UnityEngine.UI;

namespace Pelnelin
{
    public static class DalExtensions
    {
        /// <summary>
        /// The canvas size in canvas units.
        /// </summary>
        public static Vector2 DalSizeDelta(this Canvas canvas)
        {
            return ((RectTransform)canvas.transform).sizeDelta;
        }

        /// <summary>
        /// Width and height of the world area an orthographic camera shows.
        /// </summary>
        public static Vector2 DalSize(this Camera camera)
        {
            float height = camera.orthographicSize * 2;
            return new Vector2(height * camera.aspect, height);
        }

        public static RectTransform GetRectTransform(this Button button)
        {
            return (RectTransform)button.transform;
        }

        public static void SetXY(this Transform transform, float x, float y)
        {
            transform.position = new Vector3(x, y, transform.position.z);
        }
    }
}
