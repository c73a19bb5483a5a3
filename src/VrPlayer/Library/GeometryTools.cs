/*
 * Distances used when zooming a screen by pointer.
 */
using UnityEngine;

namespace VrPlayer.Library
{
    public static class GeometryTools
    {
        // Distance from point to the line through lineStart and lineEnd (to lineStart when both are one point).
        public static float DisPoint2Line(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
        {
            Vector3 direction = lineEnd - lineStart;
            float length = direction.magnitude;
            if (length < 1e-6f)
            {
                return Vector3.Distance(point, lineStart);
            }
            return Vector3.Cross(direction, point - lineStart).magnitude / length;
        }

        // The same distance with the arguments in the other order: the line through a and b, then the point.
        public static float DistanceOfPointToVector(Vector3 a, Vector3 b, Vector3 point)
        {
            return DisPoint2Line(point, a, b);
        }
    }
}
