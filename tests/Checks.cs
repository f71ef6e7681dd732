using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace EasyRoads3Dv3
{
    static class Checks
    {
        // Twice the triangle's area seen from above; positive when it runs clockwise there, that is when
        // the engine shows its front face to a viewer above.
        public static float UpArea(IList<Vector3> vecs, int a, int b, int c)
        {
            return (vecs[b].z - vecs[a].z) * (vecs[c].x - vecs[a].x) - (vecs[b].x - vecs[a].x) * (vecs[c].z - vecs[a].z);
        }

        // Every index names an existing vertex and every triangle faces up; returns their area.
        public static float AssertFacingUp(IList<Vector3> vecs, IList<int> tris)
        {
            Assert.Equal(0, tris.Count % 3);
            float area = 0;
            for (int t = 0; t < tris.Count; t += 3)
            {
                Assert.All(new[] { tris[t], tris[t + 1], tris[t + 2] }, i => Assert.InRange(i, 0, vecs.Count - 1));
                float up = UpArea(vecs, tris[t], tris[t + 1], tris[t + 2]);
                Assert.True(up > 0, "triangle " + t / 3 + " faces down");
                area += up / 2;
            }
            return area;
        }
    }
}
