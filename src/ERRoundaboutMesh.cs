/*
 * Builds mesh pieces for a roundabout. One piece is the ring strip, with a triangle fan filling
 * each spot where a connecting road meets the ring. Another is a triangulated patch for each
 * connection, filtered to its outline. The rest are geometry helpers. Vertex, UV and triangle
 * lists are passed by reference and appended to in place, and BuildConnections also writes its
 * results back onto each ERRoundaboutElement. CalculateRoadShape reads meshVecs through the
 * indices BuildConnections stores, so it is called only after those vertices have been appended.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace EasyRoads3Dv3
{
    /// <summary>
    /// An empty menu path keeps this component out of Unity's Add Component menu.
    /// </summary>
    [AddComponentMenu("")]
    public class ERRoundaboutMesh : MonoBehaviour
    {

        /// <summary>
        /// Walks the ring's cross-sections, three vertices each, stitching neighbouring sections
        /// into two quad strips, and at each connection's left and right corners replaces the outer
        /// quad with a three-triangle fan to that connection's first outer segment point.
        /// Connections are visited in list order, so each is reached only if its indices lie beyond
        /// the previous connection's right corner.
        /// </summary>
        public static void BuildCornerConnections(List<ERRoundaboutElement> connections, List<Vector3> mainLeftPoints, ref List<Vector3> meshVecs, ref List<Vector2> meshUVs, ref List<int> fullTris)
        {
            int connectionCount = 0;
            // The large sentinel keeps the corner tests false once no connection is pending,
            // including when the list is empty.
            int nextBreak = 10000000;
            int nextRightBreak = 10000000;
            bool isCornerOuter = true;
            if (connections.Count > 0)
            {
                // The left corner fires at section leftOuterInt and the right corner at section
                // rightOuterInt - 1.
                nextBreak = connections[connectionCount].leftOuterInt;
                nextRightBreak = connections[connectionCount].rightOuterInt;
            }
            // Corner points, their UVs and four surrounding indices per corner are collected first
            // and appended only after the strips, so the strip indices stay valid during the loop.
            List<Vector3> cornerConnectionVecs = new List<Vector3>();
            List<Vector2> cornerConnectionUVs = new List<Vector2>();
            List<int> indexConnect = new List<int>();
            // Only the count of mainLeftPoints is used; meshVecs must already hold mainCount * 3
            // vertices laid out by section.
            int mainCount = mainLeftPoints.Count;
            // Vertex k of section t sits at index t * 3 + k.
            int pCount = 3;
            int offset = 1;
            // The loop stops one section early because each step joins section t to section t + 1.
            for (int t = 0; t < mainCount - offset; t += offset)
            {
                // is corner outer
                if (t == nextBreak || t == nextRightBreak - 1)
                    isCornerOuter = false;
                else
                    isCornerOuter = true;
                // triangles
                for (int i = 0; i < pCount - 1; i++)
                {
                    // Each quad between columns i and i + 1 becomes two triangles; for t = 4, i =
                    // 1 these are (13, 17, 14) and (16, 17, 13). Column strip 0 is skipped at a
                    // corner so the fan below can take its place.
                    if (i != 0 || isCornerOuter)
                    {
                        fullTris.Add(t * pCount + i);
                        fullTris.Add((t + offset) * pCount + i + 1);
                        fullTris.Add(t * pCount + i + 1);

                        fullTris.Add((t + offset) * pCount + i);
                        fullTris.Add((t + offset) * pCount + i + 1);
                        fullTris.Add(t * pCount + i);
                    }
                }
                // left corner
                if (t == nextBreak)
                {
                    // The corner quad's indices are t*3, t*3+1, (t+1)*3 and (t+1)*3+1, stored in
                    // that order for the fan.
                    Vector3 vec1 = meshVecs[t * pCount];
                    Vector3 vec2 = meshVecs[t * pCount + pCount];
                    Vector3 vec3 = connections[connectionCount].leftOuterSegments[0];
                    Vector2 uv1 = meshUVs[t * pCount];
                    Vector2 uv2 = meshUVs[t * pCount + pCount];
                    // The new point's v coordinate is interpolated from the two outer vertices by
                    // distance; see SetUV.
                    Vector2 uv3 = SetUV(vec1, vec2, vec3, uv1, uv2);

                    cornerConnectionVecs.Add(vec3);
                    cornerConnectionUVs.Add(uv3);
                    indexConnect.Add(t * pCount);
                    indexConnect.Add(t * pCount + 1);
                    indexConnect.Add(t * pCount + pCount);
                    indexConnect.Add(t * pCount + 1 + pCount);
                }

                // right corner
                if (t == nextRightBreak - 1)
                {
                    Vector3 vec1 = meshVecs[t * pCount];
                    Vector3 vec2 = meshVecs[t * pCount + pCount];
                    Vector3 vec3 = connections[connectionCount].rightOuterSegments[0];
                    Vector2 uv1 = meshUVs[t * pCount];
                    Vector2 uv2 = meshUVs[t * pCount + pCount];
                    Vector2 uv3 = SetUV(vec1, vec2, vec3, uv1, uv2);

                    cornerConnectionVecs.Add(vec3);
                    cornerConnectionUVs.Add(uv3);
                    indexConnect.Add(t * pCount);
                    indexConnect.Add(t * pCount + 1);
                    indexConnect.Add(t * pCount + pCount);
                    indexConnect.Add(t * pCount + 1 + pCount);

                    // The next connection is loaded only after the right corner, so a left index
                    // placed after rightOuterInt - 1 is never reached.
                    connectionCount++;
                    if (connections.Count > connectionCount)
                    {
                        nextBreak = connections[connectionCount].leftOuterInt;
                        nextRightBreak = connections[connectionCount].rightOuterInt;
                    }
                    else
                    {
                        nextBreak = 10000000;
                        nextRightBreak = 10000000;
                    }
                }
            }
            // Each stored corner becomes a fan around the appended point c: (i0, c, i1), (c, i3,
            // i1), (c, i2, i3). With t = 4 the indices are 12, 13, 15 and 16, so the skipped quad
            // 12-13-15-16 is covered with c pushed outward.
            int cCount = 0;
            for (int i = 0; i < cornerConnectionVecs.Count; i++)
            {
                meshVecs.Add(cornerConnectionVecs[i]);
                meshUVs.Add(cornerConnectionUVs[i]);
                cCount = meshVecs.Count - 1;
                fullTris.Add(indexConnect[i * 4 + 0]);
                fullTris.Add(cCount);
                fullTris.Add(indexConnect[i * 4 + 1]);

                fullTris.Add(cCount);
                fullTris.Add(indexConnect[i * 4 + 3]);
                fullTris.Add(indexConnect[i * 4 + 1]);

                fullTris.Add(cCount);
                fullTris.Add(indexConnect[i * 4 + 2]);
                fullTris.Add(indexConnect[i * 4 + 3]);
            }
        }

        /// <summary>
        /// For each connection flagged on both sides, joins its left outer points, its reversed
        /// right outer points and its reversed inner ring points into one outline. It
        /// Delaunay-triangulates that outline in the xz plane, keeps the triangles whose centroid
        /// falls inside it, and appends the result to the shared lists under the connection's
        /// material. vecCount must equal meshVecs.Count on entry, because the stored indices are
        /// vecCount-based but read back from meshVecs.
        /// </summary>
        public static void BuildConnections(List<ERRoundaboutElement> connections, List<Vector3> meshVecs, int vecCount, ref List<Vector3> connectionVecs, ref List<Vector2> connectionUVs, ref List<int> connectionTris, ref List<List<int>> triList, ref List<Material> materialList)
        {
            Vector3 middlePos = Vector3.zero, firstPos, leftFirstPos, middleBlendPosLeft = middlePos, middleBlendPosRight = middlePos;
            leftFirstPos = middleBlendPosRight = middleBlendPosLeft = firstPos = middlePos;
            Vector3 midRight;
            float blendDistance = 0;
            // matCount carries over between connections and is reassigned by the material search
            // below.
            int matCount = 0;
            for (int g = 0; g < connections.Count; g++)
            {
                if (connections[g].leftFlag && connections[g].rightFlag)
                {
                    List<Vector3> connectionTempVecs = new List<Vector3>();
                    List<Vector2> connectionTempUVs = new List<Vector2>();
                    List<int> connectionTempTris = new List<int>();
                    List<Vector3> oSegCombined = new List<Vector3>();
                    List<Vector2> oSegUVCombined = new List<Vector2>();
                    List<float> rUVu = new List<float>();
                    List<float> dUVv = new List<float>();
                    List<Vector2> polyBounds = new List<Vector2>();
                    List<int> connectionVecInts = new List<int>();
                    List<Vector2> uvTemp = new List<Vector2>();
                    List<float> uvY = new List<float>();
                    // These blend lists are cleared here and not refilled in this method.
                    connections[g].blendCornerPointInts.Clear();
                    connections[g].blendCornerPointWeights.Clear();

                    if (connections[g].blendFlag)
                    {
                        middleBlendPosRight = connections[g].rightOuterSegments[connections[g].rightOuterSegments.Count - 1];
                        middleBlendPosLeft = connections[g].leftOuterSegments[connections[g].leftOuterSegments.Count - 1];
                        leftFirstPos = connections[g].leftOuterSegments[0];
                        firstPos = connections[g].rightOuterSegments[0];
                        midRight = ClosestPointOnSegment(leftFirstPos, firstPos, middleBlendPosLeft);
                        blendDistance = Vector3.Distance(middleBlendPosLeft, midRight);
                    }
                    bool found = false;
                    // The linear search leaves matCount at the last matching slot. An unseen
                    // material gets a new triangle list, keeping materialList and triList
                    // index-aligned.
                    for (int x = 0; x < materialList.Count; x++)
                    {
                        if (materialList[x] == connections[g].connectionMaterial)
                        {
                            matCount = x;
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        materialList.Add(connections[g].connectionMaterial);
                        triList.Add(new List<int>());
                        matCount = triList.Count - 1;
                    }
                    oSegCombined.Clear();
                    oSegCombined.AddRange(connections[g].leftOuterSegments);
                    oSegUVCombined.Clear();
                    oSegUVCombined.AddRange(connections[g].leftOuterSegmentsUVs);
                    connectionTempVecs.AddRange(oSegCombined);
                    connectionTempUVs.AddRange(oSegUVCombined);
                    // This is the global index of the last left outer point, one road-end corner.
                    connectionVecInts.Add(vecCount + connectionTempVecs.Count - 1);
                    oSegCombined.Clear();
                    oSegCombined.AddRange(connections[g].rightOuterSegments);
                    oSegCombined.Reverse();
                    oSegUVCombined.Clear();
                    oSegUVCombined.AddRange(connections[g].rightOuterSegmentsUVs);
                    oSegUVCombined.Reverse();
                    connectionTempVecs.AddRange(oSegCombined);
                    connectionTempUVs.AddRange(oSegUVCombined);
                    // After reversal, the right run starts with the last right outer point, the
                    // other road-end corner.
                    connectionVecInts.Add(vecCount + connectionTempVecs.Count - oSegCombined.Count);
                    oSegCombined.Clear();
                    oSegCombined.AddRange(connections[g].innerRoundaboutPoints);
                    oSegCombined.Reverse();
                    oSegUVCombined.Clear();
                    oSegUVCombined.AddRange(connections[g].innerRoundaboutUVs);
                    oSegUVCombined.Reverse();
                    connectionTempVecs.AddRange(oSegCombined);
                    connectionTempUVs.AddRange(oSegUVCombined);
                    // The outline is projected to xz twice: once as the polygon for the inside
                    // test, once as input for the triangulator.
                    List<Point> pointList = new List<Point>();
                    foreach (Vector3 v in connectionTempVecs)
                    {
                        polyBounds.Add(new Vector2(v.x, v.z));
                        pointList.Add(new Point(v.x, v.z, 0f));
                    }
                    // As in OOCQCCDOOQ.ODCDQQDDCO: x and z go back in place, and the order 1, 3, 2
                    // reverses the triangulator's winding.
                    List<int> triTemp = new List<int>();
                    foreach (Triangle tri in delaunay.Triangulate(pointList))
                    {
                        triTemp.Add(vecCount + delaunay.FindVertice(new Vector3(tri.Vertex1.x, tri.Vertex1.z, tri.Vertex1.y), connectionTempVecs));
                        triTemp.Add(vecCount + delaunay.FindVertice(new Vector3(tri.Vertex3.x, tri.Vertex3.z, tri.Vertex3.y), connectionTempVecs));
                        triTemp.Add(vecCount + delaunay.FindVertice(new Vector3(tri.Vertex2.x, tri.Vertex2.z, tri.Vertex2.y), connectionTempVecs));
                    }
                    // A Delaunay triangulation covers the convex hull of its points, so triangles
                    // spanning concave notches of the outline are dropped by testing their
                    // centroids.
                    for (int i = 0; i < triTemp.Count; i += 3)
                    {
                        // check center of triangle is in roundabout
                        Vector3 cornerCheck = (connectionTempVecs[triTemp[i] - vecCount] + connectionTempVecs[triTemp[i + 1] - vecCount] + connectionTempVecs[triTemp[i + 2] - vecCount]) / 3;
                        if (PointInPolygon(polyBounds.Count, polyBounds, cornerCheck.x, cornerCheck.z))
                        {
                            connectionTempTris.Add(triTemp[i]);
                            connectionTempTris.Add(triTemp[i + 1]);
                            connectionTempTris.Add(triTemp[i + 2]);
                        }
                    }

                    // The center point is the midpoint of the two road-end corners.
                    Vector3 centerVec = Vector3.Lerp(connections[g].rightOuterSegments[connections[g].rightOuterSegments.Count - 1], connections[g].leftOuterSegments[connections[g].leftOuterSegments.Count - 1], 0.5f);
                    // Reversing puts the right corner first and the left corner second.
                    connectionVecInts.Reverse();
                    connectionVecs.AddRange(connectionTempVecs);
                    connectionTris.AddRange(connectionTempTris);
                    triList[matCount].AddRange(connectionTempTris);
                    connectionUVs.AddRange(connectionTempUVs);
                    // Appending to meshVecs before CalculateRoadShape makes the stored indices
                    // resolve to this connection's vertices.
                    meshVecs.AddRange(connectionTempVecs);
                    vecCount += connectionTempVecs.Count;
                    connections[g].centerPoint = centerVec;
                    connections[g].connectionVecInts.Clear();
                    connections[g].connectionVecInts.AddRange(connectionVecInts);
                    // fullConnectionVecInts is not cleared, so it accumulates across calls.
                    connections[g].fullConnectionVecInts.AddRange(connectionVecInts);

                    // road shape vecs
                    CalculateRoadShape(meshVecs, connectionVecInts, ref uvTemp, ref uvY);
                    // uvTemp and uvY were created empty for this connection, so they hold only its
                    // shape.
                    connections[g].roadShapeVecs.Clear();
                    connections[g].roadShapeVecs.AddRange(uvTemp);
                    connections[g].roadShapeUVY.Clear();
                    connections[g].roadShapeUVY.AddRange(uvY);
                }
            }
        }

        /// <summary>
        /// Maps the indexed points to a flat profile across the road: x is the horizontal distance
        /// from the midpoint between the first and last points, negative on the first point's side.
        /// UVY is the running 3D path length, normalized to 0..1. connectionVecInts must be
        /// non-empty, and results are appended to the caller's lists.
        /// </summary>
        public static void CalculateRoadShape(List<Vector3> meshVecs, List<int> connectionVecInts, ref List<Vector2> roadShapeVecs, ref List<float> roadShapeUVY)
        {
            Vector3 tempV3 = meshVecs[connectionVecInts[0]];
            Vector3 tempV3Two = meshVecs[connectionVecInts[connectionVecInts.Count - 1]];
            // Zeroing y measures the profile in the horizontal plane only.
            tempV3.y = 0; tempV3Two.y = 0;
            Vector3 middlePoint = Vector3.Lerp(tempV3, tempV3Two, .5f);
            float middlePointDis = Vector3.Distance(tempV3, middlePoint);
            float disTotal;
            disTotal = 0;
            Vector2 newpos = Vector2.zero;
            for (int i = 0; i < connectionVecInts.Count; i++)
            {
                tempV3Two = meshVecs[connectionVecInts[i]];
                tempV3Two.y = 0;
                newpos.x = Vector3.Distance(tempV3Two, middlePoint);
                // Example: with the first point at (0,0,0) and the last at (10,0,0), the midpoint
                // is (5,0,0) and the half-width is 5. The first point lies 0 from itself, under 5,
                // giving x = -5; the last lies 10 away, giving x = +5.
                if (Vector3.Distance(tempV3, tempV3Two) < middlePointDis)
                    newpos.x *= -1;
                newpos.y = tempV3Two.y;
                roadShapeVecs.Add(newpos);
                if (i < connectionVecInts.Count - 1)
                    disTotal += Vector3.Distance(meshVecs[connectionVecInts[i]], meshVecs[connectionVecInts[i + 1]]);
            }
            // If all points coincide, disTotal is zero and each later ratio comes out NaN.
            roadShapeUVY.Add(0);
            float curDis = 0;
            for (int i = 1; i < connectionVecInts.Count; i++)
            {
                curDis += Vector3.Distance(meshVecs[connectionVecInts[i - 1]], meshVecs[connectionVecInts[i]]);
                roadShapeUVY.Add(curDis / disTotal);
            }
        }

        /// <summary>
        /// Returns u = 0 and a v found by interpolating uv1.y toward uv2.y by the ratio |p1p3| /
        /// |p1p2|. For example, uv1.y = 2, uv2.y = 3, and p3 halfway along give 2.5. Mathf.Lerp
        /// clamps the ratio to 0..1.
        /// </summary>
        public static Vector2 SetUV(Vector3 p1, Vector3 p2, Vector3 p3, Vector2 uv1, Vector2 uv2)
        {
            // get percentage between p1 and p3 in p1 and p2
            float percent = Vector3.Distance(p1, p3) / Vector3.Distance(p1, p2);
            return new Vector2(0, Mathf.Lerp(uv1.y, uv2.y, percent));
        }

        /// <summary>
        /// Even-odd ray casting: a ray toward +x from the test point flips the result at each edge
        /// it crosses. Starting j at nvert - 1 tests the closing edge from the last vertex to the
        /// first, and nvert must not exceed the list length.
        /// </summary>
        public static bool PointInPolygon(int nvert, List<Vector2> vert, float testx, float testy)
        {
            int i, j;
            bool retval = false;
            for (i = 0, j = nvert - 1; i < nvert; j = i++)
            {
                // The first condition holds only when the edge's endpoints differ in y, so the
                // division that follows never divides by zero.
                if (((vert[i].y > testy) != (vert[j].y > testy)) &&
                    (testx < (vert[j].x - vert[i].x) * (testy - vert[i].y) / (vert[j].y - vert[i].y) + vert[i].x))
                    retval = !retval;
            }
            return retval;
        }

        /// <summary>
        /// Same crossing test with x and y held in separate parallel lists.
        /// </summary>
        public static bool PointInPolygon(int nvert, List<float> vertx, List<float> verty, float testx, float testy)
        {
            int i, j;
            bool retval = false;
            for (i = 0, j = nvert - 1; i < nvert; j = i++)
            {
                if (((verty[i] > testy) != (verty[j] > testy)) &&
                    (testx < (vertx[j] - vertx[i]) * (testy - verty[i]) / (verty[j] - verty[i]) + vertx[i]))
                    retval = !retval;
            }
            return retval;
        }

        /// <summary>
        /// A directed pair of vertex indices.
        /// </summary>
        public class Edge
        {
            public int start;
            public int end;

            public Edge(int startV3, int endV3)
            {
                start = startV3;
                end = endV3;
            }
        }

        /// <summary>
        /// Checks every edge that matches a side of the triangle in either direction, calling
        /// OQDDODQQCQ.OQCDCCOQQQ with the edge's end, its start, and the vertex opposite. Any false
        /// result rejects the triangle. With no matching edges the result is true, and the loop
        /// never exits early.
        /// </summary>
        public static bool CanBuildTriangle(List<Vector3> vecs, List<Edge> edges, int p1, int p2, int p3)
        {
            bool canBuild = true;
            for (int i = 0; i < edges.Count; i++)
            {
                // edge check
                if (edges[i].start == p1 && edges[i].end == p2)
                {
                    if (!OQDDODQQCQ.OQCDCCOQQQ(vecs[p2], vecs[p1], vecs[p3]))
                        canBuild = false;
                }
                else if (edges[i].start == p2 && edges[i].end == p1)
                {
                    if (!OQDDODQQCQ.OQCDCCOQQQ(vecs[p1], vecs[p2], vecs[p3]))
                        canBuild = false;
                }
                if (edges[i].start == p1 && edges[i].end == p3)
                {
                    if (!OQDDODQQCQ.OQCDCCOQQQ(vecs[p3], vecs[p1], vecs[p2]))
                        canBuild = false;
                }
                else if (edges[i].start == p3 && edges[i].end == p1)
                {
                    if (!OQDDODQQCQ.OQCDCCOQQQ(vecs[p1], vecs[p3], vecs[p2]))
                        canBuild = false;
                }
                if (edges[i].start == p2 && edges[i].end == p3)
                {
                    if (!OQDDODQQCQ.OQCDCCOQQQ(vecs[p3], vecs[p2], vecs[p1]))
                        canBuild = false;
                }
                else if (edges[i].start == p3 && edges[i].end == p2)
                {
                    if (!OQDDODQQCQ.OQCDCCOQQQ(vecs[p2], vecs[p3], vecs[p1]))
                        canBuild = false;
                }
            }
            return canBuild;
        }

        /// <summary>
        /// Projects vPoint onto the line through vA and vB and clamps to the endpoints. For A =
        /// (0,0,0), B = (10,0,0), P = (4,3,0), t = 4 gives (4,0,0), while P = (-2,1,0) gives t = -2
        /// and returns A. When A equals B, the direction normalizes to zero, t is 0, and A is
        /// returned.
        /// </summary>
        public static Vector3 ClosestPointOnSegment(Vector3 vA, Vector3 vB, Vector3 vPoint)
        {
            Vector3 vVector1 = vPoint - vA;
            Vector3 vVector2 = (vB - vA).normalized;

            float d = Vector3.Distance(vA, vB);
            float t = Vector3.Dot(vVector2, vVector1);

            if (t <= 0)
                return vA;

            if (t >= d)
                return vB;

            Vector3 vVector3 = vVector2 * t;

            Vector3 vClosestPoint = vA + vVector3;

            return vClosestPoint;
        }
    }
}
