// Stand-in for UnityEngine.Camera (Unity engine): orthographic screen/viewport/world conversions from the camera's
// position and rotation over the whole screen, Camera.main; no rendering.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (var c in Simulation.components)
                    if (c is Camera cam && !c.destroyed && cam.enabledRaw && c.owner.activeInHierarchy && c.owner.tag == "MainCamera")
                        return cam;
                return null;
            }
        }

        /// <summary>
        /// Read-only here and always the screen's ratio, 1080 / 1920 = 0.5625; Unity's aspect can
        /// also be assigned.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var local = new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(p));
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            return new Vector3((local.x / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, (local.y / (2 * orthographicSize) + 0.5f) * Screen.height, local.z);
        }
    }
}
