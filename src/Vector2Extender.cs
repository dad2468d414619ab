/*
 * Extension methods for Unity vectors that cover 2D distances, the dot product, adding or dropping
 * the z coordinate, and Bezier evaluation. Every method is a pure computation on value-type
 * vectors, so callers get new vectors and the inputs stay unchanged. The Bezier methods do not
 * clamp t, so a t outside 0..1 extrapolates past the end points. BezierChoose repeats the Bezier2
 * and Bezier3 formulas inline and picks one with a flag.
 */
using System;
using UnityEngine;

public static class Vector2Extender
{
    /// <summary>
    /// Compute the distance between two points.
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="other"></param>
    /// <returns></returns>
    [Obsolete]
    public static float distance(this Vector2 vector, Vector2 other)
    {
        // Example: from (0,0) to (3,4) the sum is 9 + 16 = 25, and the root below gives 5.
        float distanceSquared = (vector.x - other.x) * (vector.x - other.x) + (vector.y - other.y) * (vector.y - other.y);
        return (float)Math.Sqrt(distanceSquared);
    }
    /// <summary>
    /// Compute the squared distance between two points. One does not need a costly sqrt function.
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="other"></param>
    /// <returns></returns>
    public static float distanceSquared(this Vector2 vector, Vector2 other)
    {
        // Same sum without the root. Comparing it with a squared radius keeps the order, so 25 <
        // 36 matches 5 < 6.
        return (vector.x - other.x) * (vector.x - other.x) + (vector.y - other.y) * (vector.y - other.y);
    }
    /// <summary>
    /// Compute the dot/scalar product between two vectors
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="other"></param>
    /// <returns></returns>
    public static float produitScalaire(this Vector2 vector, Vector2 other)
    {
        // Zero for perpendicular vectors, positive when they point within 90 degrees of each
        // other, negative otherwise.
        return vector.x * other.x + vector.y * other.y;
    }

    /// <summary>
    /// Converts a vector2 into a vector3, assigning z as the passed argument (0 by default)
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="value"></param>
    /// <returns>Converted vector3</returns>
    public static Vector3 toVector3(this Vector2 vector, float value = 0)
    {
        return new Vector3(vector.x, vector.y, value);
    }

    public static Vector2 toVector2(this Vector3 vector)
    {
        // Drops z, so toVector3 followed by toVector2 gives back the original, while the reverse
        // order loses depth.
        return new Vector2(vector.x, vector.y);
    }

    /// <summary>
    /// Square magnitude of 2D norm of a vector3 (z term - depth - not taken into account)
    /// </summary>
    /// <param name="vector"></param>
    /// <returns></returns>
    public static float sqrMagnitude2D(this Vector3 vector)
    {
        // Equals the squared length of toVector2(), so (3,4,9) gives 25 whatever z is.
        return vector.x * vector.x + vector.y * vector.y;
    }

    /// <summary>
    /// This method computes a quadratic Bezier curve.
    /// </summary>
    /// <param name="Start">First position (t=0)</param>
    /// <param name="End">End position (t=1)</param>
    /// <param name="Control">Second position</param>
    /// <param name="t">Factor determining the coefficient (barycenter)</param>
    /// <returns></returns>
    public static Vector2 Bezier2(this Vector2 Start, Vector2 Control, Vector2 End, float t)
    {
        // The weights (1-t)^2, 2t(1-t) and t^2 always add to 1, and at t = 0.5 they are 0.25, 0.5
        // and 0.25. Control comes before End in the argument order.
        return (1 - t) * (1 - t) * Start + /* Formule pour un Bézier du second degré */
               2 * t * (1 - t) * Control +
               t * t * End;
    }

    /// <summary>
    /// This method computes a cubic (of degree 3) Bezier curve.
    /// </summary>
    /// <param name="s">Start position (t=0)</param>
    /// <param name="st">First control position</param>
    /// <param name="et">Second control position</param>
    /// <param name="e">End position (t=1)</param>
    /// <param name="t">Curve parameter</param>
    /// <returns></returns>
    public static Vector2 Bezier3(this Vector2 s, Vector2 st, Vector2 et, Vector2 e, float t)
    {
        // Horner form of s + 3(st-s)t + (3s-6st+3et)t^2 + (-s+3st-3et+e)t^3. At t = 0 it reduces
        // to s, and at t = 1 the terms collapse to e.
        return
             t * ((-s + 3 * (st - et) + e) * t
             + (3 * (s + et) - 6 * st))
             * t + 3 * (st - s) * t
             + s;
    }
    /// <summary>
    /// Compute a quadratic Bezier curve (using only the first control position) when simple is set, otherwise a cubic one.
    /// </summary>
    /// <param name="start"></param>
    /// <param name="controlA"></param>
    /// <param name="controlB"></param>
    /// <param name="end"></param>
    /// <param name="t"></param>
    /// <param name="simple"></param>
    /// <returns></returns>
    public static Vector2 BezierChoose(this Vector2 start, Vector2 controlA, Vector2 controlB, Vector2 end, float t, bool simple)
    {
        // With simple set, controlB is ignored and the quadratic uses controlA as its only control
        // point. Otherwise the cubic branch matches Bezier3.
        return simple ?
               (1 - t) * (1 - t) * start + /* Formule pour un Bézier du second degré */
               2 * t * (1 - t) * controlA +
               t * t * end
         :
             t * ((-start + 3 * (controlA - controlB) + end) * t
             + (3 * (start + controlB) - 6 * controlA))
             * t + 3 * (controlA - start) * t
             + start
             ;
    }

}
