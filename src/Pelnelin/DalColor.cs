/*
 * Returns the given colour with alpha replaced; the caller's copy stays unchanged.
 */
using UnityEngine;

namespace Pelnelin
{
    public static class DalColor
    {
        public static Color ChangeAlpha(this Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }
    }
}
