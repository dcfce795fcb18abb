/*
 * Color, Vector3 and Vector2 are structs passed by value, so each method changes only its own copy
 * and returns it; the caller's value is left as it was.
 */
using UnityEngine;

namespace CoreScripts.BaseScripts
{
    /// <summary>
    /// Copies of Unity values with one component replaced.
    /// </summary>
    public static class UnityExtensions
    {
        public static Color SetAlpha(this Color color, float alpha)
        {
            // A call whose result is thrown away has no effect, for example color.SetAlpha(0f) on
            // its own line.
            color.a = alpha;
            return color;
        }

        public static Vector3 SetX(this Vector3 vector, float x)
        {
            vector.x = x;
            return vector;
        }

        public static Vector3 SetZ(this Vector3 vector, float z)
        {
            vector.z = z;
            return vector;
        }

        public static Vector2 SetY(this Vector2 vector, float y)
        {
            vector.y = y;
            return vector;
        }
    }
}
