using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace EasyRoads3Dv3
{
    public class CurbTests
    {
        delegate void CornerPiece(ERCrossings scr, QDOQDSQOOQDDD corner, List<List<Vector3>> sourceVecs, List<List<Vector2>> sourceUVs, List<List<int>> sourceTris, ref List<Vector3> vecs, ref List<Vector2> uvs, ref List<List<int>> triList, int triArrayElement, int leftrightroad, bool hardEdge);

        // A straight sidewalk along +z from 0 to 10: eight edge lists across it (road edge, curb top, the
        // sidewalk, its outer edge down to the ground), each with a start and an end point. Their 16
        // vertices come first in vecs; sourceTris[k] holds the start and the end index of list k.
        class Sidewalk
        {
            public List<List<Vector3>> sourceVecs = new List<List<Vector3>>();
            public List<List<Vector2>> sourceUVs = new List<List<Vector2>>();
            public List<List<int>> sourceTris = new List<List<int>>();
            public List<Vector3> vecs = new List<Vector3>();
            public List<Vector2> uvs = new List<Vector2>();
            public List<List<int>> triList = new List<List<int>> { new List<int>(), new List<int>() };
            public ERCrossings scr = new ERCrossings();

            public Sidewalk()
            {
                float[] xs = { 0, 0, 0.25f, 1.75f, 1.9f, 2, 2, 2 };
                float[] ys = { 0, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.1f, 0 };
                for (int k = 0; k < xs.Length; k++)
                {
                    sourceVecs.Add(new List<Vector3> { new Vector3(xs[k], ys[k], 0), new Vector3(xs[k], ys[k], 10) });
                    sourceUVs.Add(new List<Vector2> { new Vector2(0, 1), new Vector2(0, 5) });
                    sourceTris.Add(new List<int> { vecs.Count, vecs.Count + 1 });
                    vecs.AddRange(sourceVecs[k]);
                    uvs.AddRange(sourceUVs[k]);
                }
            }
        }

        static QDOQDSQOOQDDD Corner(bool outerCurb)
        {
            return new QDOQDSQOOQDDD { curbDepth = 0.25f, sidewalkWidth1 = 2, beveledDepth = 0.1f, beveledHeight = 0.1f, outerCurb = outerCurb, sidewalkUVs = new List<float> { 0, 0.1f, 0.2f, 0.8f, 0.9f, 1 } };
        }

        static Sidewalk Piece(CornerPiece piece, int leftrightroad, bool hardEdge, bool outerCurb = true)
        {
            Sidewalk s = new Sidewalk();
            piece(s.scr, Corner(outerCurb), s.sourceVecs, s.sourceUVs, s.sourceTris, ref s.vecs, ref s.uvs, ref s.triList, 1, leftrightroad, hardEdge);
            return s;
        }

        static Sidewalk EndPiece(int leftrightroad, int startEnd, bool hardEdge)
        {
            Sidewalk s = new Sidewalk();
            // The soft edge joins the first entry of each sourceTris list, so it is handed the indices at
            // the end it builds.
            List<List<int>> sourceTris = hardEdge ? s.sourceTris : s.sourceTris.ConvertAll(t => new List<int> { t[startEnd] });
            OCODDODQQO.OCOQDDDQCO(s.scr, Corner(true), s.sourceVecs, s.sourceUVs, sourceTris, ref s.vecs, ref s.uvs, ref s.triList, 1, leftrightroad, startEnd, hardEdge);
            return s;
        }

        // The piece's triangles as sorted vertex cycles, each begun at its lowest index, optionally reversed;
        // map renames the vertices first.
        static List<string> Winding(List<int> tris, bool reverse, System.Func<int, int> map = null)
        {
            List<int> m = tris.Select(map ?? (i => i)).ToList();
            List<string> cycles = new List<string>();
            for (int t = 0; t < m.Count; t += 3)
            {
                int a = m[t], b = m[reverse ? t + 2 : t + 1], c = m[reverse ? t + 1 : t + 2];
                while (a > b || a > c)
                    (a, b, c) = (b, c, a);
                cycles.Add(a + " " + b + " " + c);
            }
            cycles.Sort();
            return cycles;
        }

        [Fact]
        public void CornerPieceAppendsItsVerticesUVsAndTriangles()
        {
            Sidewalk s = Piece(OCODDODQQO.ODQDOQOCOD, 0, false);

            Assert.Equal(26, s.vecs.Count);
            Assert.Equal(26, s.uvs.Count);
            Assert.Empty(s.triList[0]);
            Assert.Equal(30, s.triList[1].Count);
            Assert.All(s.triList[1], i => Assert.InRange(i, 0, 25));
            Assert.Equal(s.vecs.Skip(16), s.scr.debugVecs);
            // The road edge's start pushed back by curbDepth, twice; V steps back by 0.25 / 2.5.
            Assert.True(s.vecs[16] == new Vector3(0, 0, -0.25f) && s.vecs[17] == s.vecs[16]);
            Assert.Equal(0.9f, s.uvs[16].y, 4);
            // The outer edge's pushed point and its foot on the ground.
            Assert.True(s.vecs[22] == new Vector3(1.9f, 0.2f, -0.25f) && s.vecs[24] == new Vector3(1.9f, 0, -0.25f));
        }

        [Fact]
        public void EveryCornerPieceReversesItsWindingForTheOtherSideOfTheRoad()
        {
            CornerPiece[] pieces = { OCODDODQQO.ODQDOQOCOD, OCODDODQQO.OCCCCDQODC, OCODDODQQO.ODCOQQOCOC, OCODDODQQO.ODDOOODCQQ, OCODDODQQO.ODOCOODCOC, OCODDODQQO.ODQCQQOCDO, OCODDODQQO.OOOOCODOOC, OCODDODQQO.OQCQDOQDOD, OCODDODQQO.ODQDODDQCQ };
            // Only ODQDOQOCOD has a hard-edge layout of its own.
            foreach ((CornerPiece piece, bool hardEdge) in pieces.Select(p => (p, false)).Append((OCODDODQQO.ODQDOQOCOD, true)))
            {
                Sidewalk left = Piece(piece, 0, hardEdge), right = Piece(piece, 1, hardEdge);

                Assert.Equal(left.vecs, right.vecs);
                Assert.Equal(left.vecs.Count, left.uvs.Count);
                Assert.All(left.triList[1], i => Assert.InRange(i, 0, left.vecs.Count - 1));
                Assert.Equal(Winding(left.triList[1], true), Winding(right.triList[1], false));
            }
        }

        [Fact]
        public void HardEdgeAndOuterCurbChangeTheCornerPiece()
        {
            Sidewalk soft = Piece(OCODDODQQO.ODQDOQOCOD, 0, false, true);
            Sidewalk noOuterCurb = Piece(OCODDODQQO.ODQDOQOCOD, 0, false, false);
            Sidewalk hard = Piece(OCODDODQQO.ODQDOQOCOD, 0, true, true);
            Sidewalk hardNoOuterCurb = Piece(OCODDODQQO.ODQDOQOCOD, 0, true, false);

            // Without the outer curb the two faces on the outer edge's ground vertex (16 + 8) go.
            Assert.Equal(10, soft.triList[1].Count / 3);
            Assert.Equal(8, noOuterCurb.triList[1].Count / 3);
            Assert.Contains(24, soft.triList[1]);
            Assert.DoesNotContain(24, noOuterCurb.triList[1]);
            Assert.Equal(1f, soft.uvs[24].x);
            Assert.Equal(0f, noOuterCurb.uvs[24].x);
            // The hard edge doubles the curb-top and outer-edge points: fourteen vertices, and the outer
            // curb only sets the U of its ground vertex.
            Assert.Equal(30, hard.vecs.Count);
            Assert.Equal(30, hard.uvs.Count);
            Assert.Equal(hard.triList[1], hardNoOuterCurb.triList[1]);
            Assert.Equal(1f, hard.uvs[28].x);
            Assert.Equal(0f, hardNoOuterCurb.uvs[28].x);
        }

        [Fact]
        public void EndPieceCapsTheRoadEnd()
        {
            Sidewalk s = EndPiece(0, 1, false);

            Assert.Equal(25, s.vecs.Count);
            Assert.Equal(25, s.uvs.Count);
            Assert.Equal(s.vecs.Skip(16), s.scr.debugVecs);
            // The road edge's end pushed on past the end by curbDepth; the outer edge's pushed point and
            // its foot on the ground come last.
            Assert.True(s.vecs[16] == new Vector3(0, 0, 10.25f));
            Assert.True(s.vecs[23] == new Vector3(1.9f, 0.2f, 10.25f) && s.vecs[24] == new Vector3(1.9f, 0, 10.25f));
            Assert.Equal(8, s.triList[1].Count / 3);
            // Only the new vertices and the end points of the edge lists.
            Assert.All(s.triList[1], i => Assert.True(i >= 16 || i % 2 == 1));
        }

        [Fact]
        public void EndPieceAtTheStartMirrorsTheEndPiece()
        {
            // The start and the end index of an edge list both map to its start index.
            System.Func<int, int> list = i => i < 16 ? i & ~1 : i;
            foreach (bool hardEdge in new[] { false, true })
            {
                Sidewalk startLeft = EndPiece(0, 0, hardEdge), startRight = EndPiece(1, 0, hardEdge);
                Sidewalk endLeft = EndPiece(0, 1, hardEdge), endRight = EndPiece(1, 1, hardEdge);

                Assert.True(startLeft.vecs[16] == new Vector3(0, 0, -0.25f));
                Assert.True(endLeft.vecs[16] == new Vector3(0, 0, 10.25f));
                // V runs on past the lists' V at that end.
                Assert.Equal(0.9f, startLeft.uvs[16].y, 4);
                Assert.Equal(5.1f, endLeft.uvs[16].y, 4);
                Assert.Equal(Winding(startLeft.triList[1], false, list), Winding(endRight.triList[1], false, list));
                Assert.Equal(Winding(startLeft.triList[1], true, list), Winding(endLeft.triList[1], false, list));
                Assert.Equal(Winding(startLeft.triList[1], true, list), Winding(startRight.triList[1], false, list));
            }
            // The hard edge joins the lists' points at the end it builds.
            Sidewalk hardEnd = EndPiece(0, 1, true), hardStart = EndPiece(0, 0, true);
            Assert.All(hardEnd.triList[1], i => Assert.True(i >= 16 || i % 2 == 1));
            Assert.All(hardStart.triList[1], i => Assert.True(i >= 16 || i % 2 == 0));
        }
    }
}
