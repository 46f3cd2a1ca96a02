using UnityEngine;

namespace Pelnelin
{
    public static class DalMath
    {
        /// <summary>
        /// Zero counts as positive.
        /// </summary>
        public static bool AreSignsSame(float a, float b)
        {
            return (a >= 0) == (b >= 0);
        }

        /// <summary>
        /// How far from has to turn clockwise to reach to, in degrees 0..360. For from = up and
        /// to = right it is 90.
        /// </summary>
        public static float ClockwiseAngle(Vector2 to, Vector2 from)
        {
            float angle = -Mathf.Atan2(from.x * to.y - from.y * to.x, Vector2.Dot(from, to)) * Mathf.Rad2Deg;
            return angle < 0 ? angle + 360 : angle;
        }
    }
}
