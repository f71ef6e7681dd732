using UnityEngine;

namespace EasyRoads3Dv3
{
    public class OQDDODQQCQ
    {
        /// <summary>
        /// True when c lies strictly to the right of the directed line from b to a, seen from above in the
        /// x-z plane.
        /// </summary>
        public static bool OQCDCCOQQQ(Vector3 a, Vector3 b, Vector3 c)
        {
            return (a.x - b.x) * (c.z - b.z) - (a.z - b.z) * (c.x - b.x) < 0;
        }

        /// <summary>
        /// The point where the line through p1 and p2 meets the line through p3 and p4 in the x-z plane,
        /// its y taken along the first line. The lines must not be parallel.
        /// </summary>
        public static Vector3 OQCCQCQQCQ(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
        {
            Vector3 d1 = p2 - p1;
            Vector3 d2 = p4 - p3;
            float t = ((p3.x - p1.x) * d2.z - (p3.z - p1.z) * d2.x) / (d1.x * d2.z - d1.z * d2.x);
            return p1 + d1 * t;
        }
    }
}
