using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace EasyRoads3Dv3
{
    public class RoundaboutTests
    {
        // A ring of 13 cross-sections, clockwise seen from above, the last on the first: vertex 3t is the
        // outer edge at radius 10, 3t + 1 and 3t + 2 lie 2 and 4 further in; V counts the sections.
        static void Ring(out List<Vector3> mainLeftPoints, out List<Vector3> meshVecs, out List<Vector2> meshUVs)
        {
            mainLeftPoints = new List<Vector3>();
            meshVecs = new List<Vector3>();
            meshUVs = new List<Vector2>();
            for (int t = 0; t < 13; t++)
            {
                float angle = Mathf.PI / 2 - t * Mathf.PI / 6;
                Vector3 dir = new Vector3(System.MathF.Cos(angle), 0, System.MathF.Sin(angle));
                mainLeftPoints.Add(dir * 10);
                for (int i = 0; i < 3; i++)
                {
                    meshVecs.Add(dir * (10 - 2 * i));
                    meshUVs.Add(new Vector2(i / 2f, t));
                }
            }
        }

        // A side road leaving the ring between sections left and right: its corners halfway along the
        // ring's outer edge in the first and the last step of the gap.
        static ERRoundaboutElement SideRoad(List<Vector3> meshVecs, int left, int right)
        {
            ERRoundaboutElement road = new ERRoundaboutElement { leftFlag = true, rightFlag = true, leftOuterInt = left, rightOuterInt = right };
            road.leftOuterSegments.Add(Vector3.Lerp(meshVecs[3 * left], meshVecs[3 * left + 3], 0.5f));
            road.rightOuterSegments.Add(Vector3.Lerp(meshVecs[3 * right - 3], meshVecs[3 * right], 0.5f));
            return road;
        }

        static float RingArea(List<Vector3> vecs)
        {
            float area = 0;
            for (int t = 0; t < 12; t++)
            {
                for (int i = 0; i < 2; i++)
                    area += (Checks.UpArea(vecs, 3 * t + i, 3 * t + 3 + i + 1, 3 * t + i + 1) + Checks.UpArea(vecs, 3 * t + 3 + i, 3 * t + 3 + i + 1, 3 * t + i)) / 2;
            }
            return area;
        }

        [Fact]
        public void RingLeavesAGapAtTheSideRoadWithItsCornerVertices()
        {
            Ring(out List<Vector3> mainLeftPoints, out List<Vector3> meshVecs, out List<Vector2> meshUVs);
            ERRoundaboutElement road = SideRoad(meshVecs, 2, 5);
            List<int> tris = new List<int>();

            ERRoundaboutMesh.BuildCornerConnections(new List<ERRoundaboutElement> { road }, mainLeftPoints, ref meshVecs, ref meshUVs, ref tris);

            Assert.Equal(41, meshVecs.Count);
            Assert.Equal(41, meshUVs.Count);
            Assert.True(meshVecs[39] == road.leftOuterSegments[0] && meshVecs[40] == road.rightOuterSegments[0]);
            // Each corner takes V halfway between its two sections.
            Assert.Equal(new Vector2(0, 2.5f), meshUVs[39]);
            Assert.Equal(new Vector2(0, 4.5f), meshUVs[40]);
            // 12 steps of four triangles, less the outer strip in the two gap steps, plus a fan of three
            // at each corner.
            Assert.Equal(12 * 4 - 2 * 2 + 2 * 3, tris.Count / 3);
            Checks.AssertFacingUp(meshVecs, tris);
        }

        [Fact]
        public void EachRingGapIsClosedByItsCornerFans()
        {
            Ring(out List<Vector3> mainLeftPoints, out List<Vector3> meshVecs, out List<Vector2> meshUVs);
            float ringArea = RingArea(meshVecs);
            // One gap starts at the first section, the other is two steps long.
            List<ERRoundaboutElement> roads = new List<ERRoundaboutElement> { SideRoad(meshVecs, 0, 3), SideRoad(meshVecs, 7, 9) };
            List<int> tris = new List<int>();

            ERRoundaboutMesh.BuildCornerConnections(roads, mainLeftPoints, ref meshVecs, ref meshUVs, ref tris);

            Assert.Equal(43, meshVecs.Count);
            Assert.Equal(ringArea, Checks.AssertFacingUp(meshVecs, tris), 2);
            // The fans open on the ring's outer edge at the corners only: no triangle joins the two outer
            // vertices of a gap step.
            foreach (int t in new[] { 0, 2, 7, 8 })
            {
                for (int f = 0; f < tris.Count; f += 3)
                {
                    int[] tri = { tris[f], tris[f + 1], tris[f + 2] };
                    Assert.False(tri.Contains(3 * t) && tri.Contains(3 * t + 3));
                }
            }
        }

        [Fact]
        public void SideRoadConnectionsFillTheirOutlineAndRecordTheRoadEnd()
        {
            // A straight road 6 wide leaving to +z, meeting the ring's outer edge, which bulges into it.
            ERRoundaboutElement road = new ERRoundaboutElement { leftFlag = true, rightFlag = true };
            for (int s = 0; s < 3; s++)
            {
                road.leftOuterSegments.Add(new Vector3(-3, 0, 2 * s));
                road.rightOuterSegments.Add(new Vector3(3, 0, 2 * s));
                road.leftOuterSegmentsUVs.Add(new Vector2(0, s));
                road.rightOuterSegmentsUVs.Add(new Vector2(1, s));
            }
            road.innerRoundaboutPoints.AddRange(new[] { new Vector3(-1.5f, 0, 0.6f), new Vector3(1.5f, 0, 0.6f) });
            road.innerRoundaboutUVs.AddRange(new[] { new Vector2(0.25f, 0), new Vector2(0.75f, 0) });
            // A second road with a material of its own, and one that is not joined on both sides yet.
            ERRoundaboutElement second = new ERRoundaboutElement { leftFlag = true, rightFlag = true, connectionMaterial = new Material() };
            second.leftOuterSegments.AddRange(road.leftOuterSegments.Select(v => v + new Vector3(0, 0, 20)));
            second.rightOuterSegments.AddRange(road.rightOuterSegments.Select(v => v + new Vector3(0, 0, 20)));
            second.innerRoundaboutPoints.AddRange(road.innerRoundaboutPoints.Select(v => v + new Vector3(0, 0, 20)));
            second.leftOuterSegmentsUVs = road.leftOuterSegmentsUVs;
            second.rightOuterSegmentsUVs = road.rightOuterSegmentsUVs;
            second.innerRoundaboutUVs = road.innerRoundaboutUVs;
            ERRoundaboutElement unjoined = new ERRoundaboutElement { leftFlag = true };
            List<Vector3> meshVecs = Enumerable.Repeat(new Vector3(0, 0, -10), 5).ToList();
            List<Vector3> vecs = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int> tris = new List<int>();
            List<List<int>> triList = new List<List<int>>();
            List<Material> materials = new List<Material>();

            ERRoundaboutMesh.BuildConnections(new List<ERRoundaboutElement> { road, unjoined, second }, meshVecs, 5, ref vecs, ref uvs, ref tris, ref triList, ref materials);

            // The outline: the left edge out, the right edge back, the ring's edge back to the start.
            List<Vector3> outline = road.leftOuterSegments.Concat(Enumerable.Reverse(road.rightOuterSegments)).Concat(Enumerable.Reverse(road.innerRoundaboutPoints)).ToList();
            Assert.Equal(outline, vecs.Take(8));
            Assert.Equal(road.leftOuterSegmentsUVs.Concat(Enumerable.Reverse(road.rightOuterSegmentsUVs)).Concat(Enumerable.Reverse(road.innerRoundaboutUVs)), uvs.Take(8));
            Assert.Equal(16, uvs.Count);
            Assert.Equal(5 + 16, meshVecs.Count);
            // Six triangles fill the concave outline, none across the bulge.
            float outlineArea = 0;
            for (int i = 0; i < 8; i++)
                outlineArea += Checks.UpArea(outline, 0, i, (i + 1) % 8) / 2;
            Assert.Equal(materials.Count, triList.Count);
            Assert.Equal(new Material[] { null, second.connectionMaterial }, materials);
            Assert.Equal(18, triList[0].Count);
            Assert.All(triList[0], i => Assert.InRange(i, 5, 12));
            Assert.Equal(outlineArea, Checks.AssertFacingUp(meshVecs, triList[0]), 3);
            Assert.Equal(triList[0].Concat(triList[1]), tris);

            // The road end runs from its right corner to its left one.
            Assert.Equal(new[] { 8, 7 }, road.connectionVecInts);
            Assert.Equal(road.connectionVecInts, road.fullConnectionVecInts);
            Assert.Equal(new[] { new Vector2(-3, 0), new Vector2(3, 0) }, road.roadShapeVecs);
            Assert.Equal(new[] { 0f, 1f }, road.roadShapeUVY);
            Assert.True(road.centerPoint == new Vector3(0, 0, 4));
            // The second road's indices follow the first's vertices; the unjoined road is left alone.
            Assert.Equal(new[] { 16, 15 }, second.connectionVecInts);
            Assert.All(triList[1], i => Assert.InRange(i, 13, 20));
            Assert.Empty(unjoined.connectionVecInts);
        }

        [Fact]
        public void GeometryQueriesAnswerForPointsSegmentsUVsAndTriangles()
        {
            List<Vector2> square = new List<Vector2> { new Vector2(0, 0), new Vector2(0, 4), new Vector2(4, 4), new Vector2(4, 0) };
            Assert.True(ERRoundaboutMesh.PointInPolygon(4, square, 1, 1));
            Assert.False(ERRoundaboutMesh.PointInPolygon(4, square, 5, 1));
            Assert.True(ERRoundaboutMesh.PointInPolygon(4, square.Select(v => v.x).ToList(), square.Select(v => v.y).ToList(), 1, 1));
            Assert.True(ERRoundaboutMesh.ClosestPointOnSegment(Vector3.zero, new Vector3(10, 0, 0), new Vector3(4, 3, 0)) == new Vector3(4, 0, 0));
            Assert.Equal(new Vector2(0, 1.5f), ERRoundaboutMesh.SetUV(Vector3.zero, new Vector3(10, 0, 0), new Vector3(2.5f, 0, 0), new Vector2(0, 1), new Vector2(0, 3)));
            List<Vector3> vecs = new List<Vector3> { Vector3.zero, new Vector3(0, 0, 1), new Vector3(1, 0, 0) };
            Assert.True(ERRoundaboutMesh.CanBuildTriangle(vecs, new List<ERRoundaboutMesh.Edge> { new ERRoundaboutMesh.Edge(0, 1) }, 0, 1, 2));
        }

        [Fact]
        public void GeometryQueriesKeepTheirRulesAtTheEdges()
        {
            // A concave outline: the notch between its arms is outside, in both forms.
            List<Vector2> u = new List<Vector2> { new Vector2(0, 0), new Vector2(0, 4), new Vector2(1, 4), new Vector2(1, 1), new Vector2(3, 1), new Vector2(3, 4), new Vector2(4, 4), new Vector2(4, 0) };
            Assert.False(ERRoundaboutMesh.PointInPolygon(8, u, 2, 3));
            Assert.False(ERRoundaboutMesh.PointInPolygon(8, u.Select(v => v.x).ToList(), u.Select(v => v.y).ToList(), 2, 3));
            Assert.True(ERRoundaboutMesh.PointInPolygon(8, u, 3.5f, 3));

            // Past either end a segment's nearest point is that end, and V stops at the second UV.
            Vector3 a = Vector3.zero, b = new Vector3(10, 0, 0);
            Assert.True(ERRoundaboutMesh.ClosestPointOnSegment(a, b, new Vector3(-4, 3, 0)) == a);
            Assert.True(ERRoundaboutMesh.ClosestPointOnSegment(a, b, new Vector3(14, 3, 0)) == b);
            Assert.Equal(new Vector2(0, 3), ERRoundaboutMesh.SetUV(a, b, new Vector3(20, 0, 0), new Vector2(0, 1), new Vector2(0, 3)));

            // An edge lets a triangle through only on its right, seen from above along the edge, whichever
            // way the edge is stored and whichever side of the triangle it is.
            List<Vector3> vecs = new List<Vector3> { Vector3.zero, new Vector3(0, 0, 1), new Vector3(1, 0, 0), new Vector3(-1, 0, 0) };
            List<ERRoundaboutMesh.Edge> edge = new List<ERRoundaboutMesh.Edge> { new ERRoundaboutMesh.Edge(0, 1) };
            List<ERRoundaboutMesh.Edge> reversed = new List<ERRoundaboutMesh.Edge> { new ERRoundaboutMesh.Edge(1, 0) };
            Assert.False(ERRoundaboutMesh.CanBuildTriangle(vecs, edge, 0, 1, 3));
            Assert.False(ERRoundaboutMesh.CanBuildTriangle(vecs, reversed, 0, 1, 2));
            Assert.True(ERRoundaboutMesh.CanBuildTriangle(vecs, reversed, 0, 1, 3));
            Assert.True(ERRoundaboutMesh.CanBuildTriangle(vecs, edge, 2, 0, 1));
            Assert.False(ERRoundaboutMesh.CanBuildTriangle(vecs, edge, 3, 1, 0));
            Assert.True(ERRoundaboutMesh.CanBuildTriangle(vecs, new List<ERRoundaboutMesh.Edge>(), 0, 1, 3));
        }
    }
}
