/*
 * Rect helpers. RectInside is false when inner sticks out of outer and gives the offset that brings
 * inner back inside (on each axis, the side that sticks out is moved to outer's edge).
 * boundsToRect keeps the x and y extents of a Bounds.
 */
using UnityEngine;

namespace Assets.Script.Utils
{
    public static class RectExtend
    {
        public static bool RectInside(Rect inner, Rect outer, out Vector2 offset)
        {
            offset = new Vector2(shift(inner.xMin, inner.xMax, outer.xMin, outer.xMax),
                shift(inner.yMin, inner.yMax, outer.yMin, outer.yMax));
            return offset.x == 0f && offset.y == 0f;
        }

        private static float shift(float min, float max, float outerMin, float outerMax)
        {
            if (min < outerMin)
            {
                return outerMin - min;
            }
            if (max > outerMax)
            {
                return outerMax - max;
            }
            return 0f;
        }

        public static Rect boundsToRect(Bounds b)
        {
            return new Rect(b.min.x, b.min.y, b.size.x, b.size.y);
        }
    }
}
