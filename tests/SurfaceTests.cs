/*
 * Tests for the crossing surface builder. Each test fills an ERCrossingPrefabs with an outline,
 * point types and a road index per point, then calls OOCQCCDOOQ.ODCDQQDDCO with minIndent and
 * minSurrounding of 1. It then checks what the builder leaves behind: the surface child and its
 * components, and the mesh's vertex layout and triangles. The tests also cover how the open ring
 * and its corner points behave at each road mouth.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace EasyRoads3Dv3
{
    public class SurfaceTests
    {
        // A four-way crossing as the editor fills it: clockwise seen from above, road mouths 6 wide, at each
        // mouth the point typed 2 first and the point typed 1 second, two points on each rounded corner. The
        // corner from road 0 to road 1 may be given instead.
        static ERCrossingPrefabs FourWay(params Vector3[] firstCorner)
        {
            // These three lists stay parallel: one outline point, one type and one road index at
            // each position.
            List<Vector3> outline = new List<Vector3>();
            List<int> types = new List<int>();
            List<int> elements = new List<int>();
            // Road 0's quarter, with its mouth from x = -3 to 3 at z = 8 (width 6) and two points
            // on the corner toward road 1.
            Vector3[] quarter = { new Vector3(-3, 0, 8), new Vector3(3, 0, 8), new Vector3(3.67f, 0, 5.5f), new Vector3(5.5f, 0, 3.67f) };
            for (int road = 0; road < 4; road++)
            {
                // Take(2) keeps the two mouth points, and the given corner points replace the
                // default two. The replacement may have any count.
                Vector3[] points = road == 0 && firstCorner.Length > 0 ? quarter.Take(2).Concat(firstCorner).ToArray() : quarter;
                foreach (Vector3 p in points)
                {
                    // Each quarter turned a right angle clockwise from the last, on a slope 20 up.
                    Vector3 v = road % 2 == 0 ? p * (road == 0 ? 1 : -1) : new Vector3(p.z, 0, -p.x) * (road == 1 ? 1 : -1);
                    // Road 1 maps (-3, 0, 8) to (8, 0, 3), and road 2 maps it to (3, 0, -8). The
                    // height for (3, 0, 8) is 20.3, so the outline is not flat.
                    outline.Add(new Vector3(v.x, 20 + 0.1f * v.x, v.z));
                    elements.Add(road);
                }
                // The mouth points get types 2 then 1, and every other point gets 0. With four
                // points per road this gives 2, 1, 0, 0.
                types.AddRange(points.Select((p, i) => i < 2 ? 2 - i : 0));
            }
            return Crossing(outline, types, elements, 4);
        }

        /// <summary>
        /// Builds an ERCrossingPrefabs on a new GameObject with one ERCrossingElement per road,
        /// then runs the builder once with indent and surrounding distances of 1.
        /// </summary>
        static ERCrossingPrefabs Crossing(List<Vector3> outline, List<int> types, List<int> elements, int roads)
        {
            ERCrossingPrefabs scr = new GameObject("crossing").AddComponent<ERCrossingPrefabs>();
            scr.surfaceVecs = outline;
            scr.surfaceVecType = types;
            scr.surfaceConnectionInt = elements;
            for (int r = 0; r < roads; r++)
                scr.crossingElements.Add(new ERCrossingElement());
            OOCQCCDOOQ.ODCDQQDDCO(scr, new ERModularBase { minIndent = 1, minSurrounding = 1 });
            return scr;
        }

        /// <summary>
        /// Counts the triangles that hold both vertex a and vertex b. An edge on the fill's border
        /// counts 1, an edge shared inside counts 2, and a pair no triangle joins counts 0.
        /// </summary>
        static int TrianglesWith(int[] tris, int a, int b)
        {
            int count = 0;
            for (int t = 0; t < tris.Length; t += 3)
            {
                int[] tri = { tris[t], tris[t + 1], tris[t + 2] };
                if (tri.Contains(a) && tri.Contains(b))
                    count++;
            }
            return count;
        }

        [Fact]
        public void CrossingGetsASurfaceChildWithMeshMaterialAndCollider()
        {
            ERCrossingPrefabs scr = FourWay();

            Transform surface = scr.transform.Find("surface");
            Assert.Same(scr.surfaceObject, surface.gameObject);
            Assert.NotNull(scr.surfaceObject.GetComponent<ERSurfaceScript>());
            Assert.Equal("surfaceMaterial", scr.surfaceObject.GetComponent<MeshRenderer>().sharedMaterial.name);
            Mesh mesh = scr.surfaceObject.GetComponent<MeshFilter>().sharedMesh;
            Assert.Same(mesh, scr.surfaceObject.GetComponent<MeshCollider>().sharedMesh);
            int n = scr.indentVecs.Count;
            // Four roads with four points each give 16 inset points.
            Assert.Equal(16, n);
            // The first n vertices are the inset points and the next n are the surrounding ring.
            // That is why the ring indices run from n to 2n - 1.
            Assert.Equal(2 * n, mesh.vertices.Length);
            Assert.Equal(2 * n, mesh.uv.Length);
            Assert.Equal(mesh.vertices, scr.surfaceMeshVecs);
            Assert.Equal(Enumerable.Range(n, n), scr.surfaceSurroundingInts);
            Checks.AssertFacingUp(mesh.vertices, mesh.triangles);
            foreach (ERCrossingElement element in scr.crossingElements)
            {
                Assert.True(mesh.vertices[element.leftIndent] == element.leftIndentV3);
                Assert.True(mesh.vertices[element.rightIndent] == element.rightIndentV3);
                // Each surrounding vertex sits exactly n places after its inset vertex.
                Assert.Equal(element.leftIndent + n, element.leftSurrounding);
                Assert.Equal(element.rightIndent + n, element.rightSurrounding);
                Assert.True(mesh.vertices[element.leftSurrounding] == element.leftSurroundingV3);
                Assert.True(mesh.vertices[element.rightSurrounding] == element.rightSurroundingV3);
            }
        }

        [Fact]
        public void SurfaceFillsTheInsetOutlineAndItsRingStaysOpenAtEachRoadMouth()
        {
            ERCrossingPrefabs scr = FourWay();
            Mesh mesh = scr.surfaceObject.GetComponent<MeshFilter>().sharedMesh;
            int[] tris = mesh.triangles;
            int n = scr.indentVecs.Count;

            // The inner triangles cover the concave inset outline exactly, on its own heights: none outside,
            // none missing.
            Assert.Equal(scr.indentVecs, mesh.vertices.Take(n));
            // Only triangles with all three indices below n lie on the inset outline. All the
            // others touch the ring.
            List<int> inner = new List<int>();
            for (int t = 0; t < tris.Length; t += 3)
            {
                if (tris[t] < n && tris[t + 1] < n && tris[t + 2] < n)
                    inner.AddRange(new[] { tris[t], tris[t + 1], tris[t + 2] });
            }
            // Sums the up-facing area of a fan from point 0 over each outline edge, halving each
            // term. The result is the polygon's area even where the outline is concave.
            float outlineArea = 0;
            for (int i = 0; i < n; i++)
                outlineArea += Checks.UpArea(scr.indentVecs, 0, i, (i + 1) % n) / 2;
            // The area of the inner triangles must match the outline's area to 2 decimal places.
            Assert.Equal(outlineArea, Checks.AssertFacingUp(mesh.vertices, inner), 2);

            // Two ring triangles a step of the outline, but none across the four mouths.
            Assert.Equal(2 * (n - 4), tris.Length / 3 - inner.Count / 3);
            foreach (ERCrossingElement element in scr.crossingElements)
            {
                // The mouth edge between a road's two inset points is the edge of only one inner
                // triangle.
                Assert.Equal(1, TrianglesWith(tris, element.rightIndent, element.leftIndent));
                // No triangle joins the two surrounding points across a mouth, so the ring is open
                // there.
                Assert.Equal(0, TrianglesWith(tris, element.rightSurrounding, element.leftSurrounding));
                // The outline edge that leaves each mouth is bordered on both sides: one inner
                // triangle and one ring triangle.
                Assert.Equal(2, TrianglesWith(tris, element.leftIndent, element.leftIndent + 1));
            }
        }

        [Fact]
        public void RingStaysOpenAtEachRoadMouthWhenAnInsetPointIsDropped()
        {
            // The corner runs straight down at x = 7.5 and steps out to road 1's mouth at x = 8: the inset point of
            // (7.5, 3.5) lies past that mouth's line and is dropped when the mouth is reached.
            ERCrossingPrefabs scr = FourWay(new Vector3(7.5f, 0, 5), new Vector3(7.5f, 0, 3.5f));
            int[] tris = scr.surfaceObject.GetComponent<MeshFilter>().sharedMesh.triangles;

            // Sixteen outline points still go in, but one inset point is dropped, which leaves 15.
            Assert.Equal(15, scr.indentVecs.Count);
            foreach (ERCrossingElement element in scr.crossingElements)
            {
                Assert.Equal(0, TrianglesWith(tris, element.rightSurrounding, element.leftSurrounding));
                Assert.Equal(2, TrianglesWith(tris, element.leftIndent, element.leftIndent + 1));
            }
        }

        [Fact]
        public void RebuildFindsTheSurfaceChildAndReplacesItsMesh()
        {
            ERCrossingPrefabs scr = FourWay();
            GameObject surface = scr.surfaceObject;
            Mesh mesh = surface.GetComponent<MeshFilter>().sharedMesh;
            int triangles = mesh.triangles.Length;

            // Clearing the reference makes the second build locate the existing child.
            scr.surfaceObject = null;
            OOCQCCDOOQ.ODCDQQDDCO(scr, new ERModularBase { minIndent = 1, minSurrounding = 1 });

            // The second build must reuse both the same child and the same Mesh instance. The
            // unchanged triangle count shows the mesh was rebuilt to the same shape.
            Assert.Same(surface, scr.surfaceObject);
            Assert.Same(mesh, surface.GetComponent<MeshFilter>().sharedMesh);
            Assert.Equal(triangles, mesh.triangles.Length);
        }

        [Fact]
        public void RoadMouthsAShortCornerApartShareOneCornerPoint()
        {
            // Road 0 leaves to +z; road 1 leaves to the north-east right beside it.
            List<Vector3> outline = new List<Vector3> { new Vector3(-3, 0, 8), new Vector3(3, 0, 8), new Vector3(4, 0, 7.5f), new Vector3(8, 0, 3.5f), new Vector3(8, 0, -8), new Vector3(-8, 0, -8), new Vector3(-8, 0, 3.67f), new Vector3(-3.67f, 0, 5.5f) };
            // The types mark two mouths, and road 1's mouth runs from (4, 0, 7.5) to (8, 0, 3.5).
            // The edges' lines cross only 0.5 past road 0's corner, which is nearer than the
            // indent of 1.
            ERCrossingPrefabs scr = Crossing(outline, new List<int> { 2, 1, 2, 1, 0, 0, 0, 0 }, new List<int> { 0, 0, 1, 1, 0, 0, 0, 0 }, 2);

            ERCrossingElement first = scr.crossingElements[0], second = scr.crossingElements[1];
            Assert.True(first.leftIndentV3 == second.rightIndentV3);
            // The shared point takes one index, and the two elements point at neighbouring
            // indices.
            Assert.Equal(first.leftIndent + 1, second.rightIndent);
            // The shared point lies outside the outline, past both mouths' edges.
            Assert.True(first.leftIndentV3.z > 8 && first.leftIndentV3.x > 3);
            Mesh mesh = scr.surfaceObject.GetComponent<MeshFilter>().sharedMesh;
            Checks.AssertFacingUp(mesh.vertices, mesh.triangles);
        }

        [Fact]
        public void RoadMouthsALongerCornerApartKeepTheirOwnCornerPoints()
        {
            // As above, but road 1's mouth starts 2 from road 0's: the edges' crossing point lies 1.5 past road 0's
            // corner, farther than the indent, so neither corner point is pushed out.
            List<Vector3> outline = new List<Vector3> { new Vector3(-3, 0, 8), new Vector3(3, 0, 8), new Vector3(5, 0, 7.5f), new Vector3(9, 0, 3.5f), new Vector3(9, 0, -8), new Vector3(-8, 0, -8), new Vector3(-8, 0, 3.67f), new Vector3(-3.67f, 0, 5.5f) };
            ERCrossingPrefabs scr = Crossing(outline, new List<int> { 2, 1, 2, 1, 0, 0, 0, 0 }, new List<int> { 0, 0, 1, 1, 0, 0, 0, 0 }, 2);

            ERCrossingElement first = scr.crossingElements[0], second = scr.crossingElements[1];
            // Road 0's corner point lies 1, the indent, beyond (3, 0, 8) along the mouth's line z
            // = 8.
            Assert.True(first.leftIndentV3 == new Vector3(4, 0, 8));
            // Road 1's mouth runs along (4, 0, -4). Its corner point lies 1 back along that line
            // from (5, 0, 7.5), which is a step of sin 45° in both x and z.
            Assert.True(second.rightIndentV3 == new Vector3(5 - Mathf.Sin(Mathf.PI / 4), 0, 7.5f + Mathf.Sin(Mathf.PI / 4)));
            Assert.Equal(first.leftIndent + 1, second.rightIndent);
            Mesh mesh = scr.surfaceObject.GetComponent<MeshFilter>().sharedMesh;
            Checks.AssertFacingUp(mesh.vertices, mesh.triangles);
        }
    }
}
