using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    public class delaunay
    {
        /// <summary>
        /// Delaunay triangles of the points in their x-y plane, each counter-clockwise, with the input
        /// points as vertices (Bowyer-Watson). A point equal to an earlier one is left out.
        /// </summary>
        public static List<Triangle> Triangulate(List<Point> points)
        {
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (Point p in points)
            {
                minX = Math.Min(minX, p.x); minY = Math.Min(minY, p.y);
                maxX = Math.Max(maxX, p.x); maxY = Math.Max(maxY, p.y);
            }
            // A triangle far larger than the points holds them all; the triangles that still use one of
            // its corners at the end are dropped.
            float size = (Math.Max(maxX - minX, maxY - minY) + 1) * 1000;
            float midX = (minX + maxX) / 2, midY = (minY + maxY) / 2;
            Point[] super = { new Point(midX - 2 * size, midY - size, 0), new Point(midX + 2 * size, midY - size, 0), new Point(midX, midY + 2 * size, 0) };
            List<Triangle> tris = new List<Triangle> { new Triangle { Vertex1 = super[0], Vertex2 = super[1], Vertex3 = super[2] } };
            List<Point> done = new List<Point>();

            foreach (Point p in points)
            {
                if (done.Exists(q => q.x == p.x && q.y == p.y))
                    continue;
                done.Add(p);
                List<Triangle> bad = tris.FindAll(t => InCircumcircle(t, p));
                List<Point[]> edges = HoleOutline(bad);
                // With points (nearly) on one circle, rounding can take in a triangle behind an edge that
                // p does not see from inside the hole; that triangle stays.
                Point[] hidden;
                while ((hidden = edges.Find(e => Orientation(e[0], e[1], p) <= 0)) != null)
                {
                    bad.RemoveAll(t => Array.Exists(Edges(t), e => e[0] == hidden[0] && e[1] == hidden[1]));
                    edges = HoleOutline(bad);
                }
                tris.RemoveAll(bad.Contains);
                foreach (Point[] e in edges)
                    tris.Add(new Triangle { Vertex1 = e[0], Vertex2 = e[1], Vertex3 = p });
            }
            tris.RemoveAll(t => Array.IndexOf(super, t.Vertex1) >= 0 || Array.IndexOf(super, t.Vertex2) >= 0 || Array.IndexOf(super, t.Vertex3) >= 0);
            return tris;
        }

        // The outline of the triangles' union: their edges that no other of them shares. A shared edge
        // runs the other way in its neighbour.
        static List<Point[]> HoleOutline(List<Triangle> triangles)
        {
            List<Point[]> edges = new List<Point[]>();
            foreach (Triangle t in triangles)
            {
                foreach (Point[] e in Edges(t))
                {
                    int shared = edges.FindIndex(o => o[0] == e[1] && o[1] == e[0]);
                    if (shared >= 0)
                        edges.RemoveAt(shared);
                    else
                        edges.Add(e);
                }
            }
            return edges;
        }

        // The triangle's edges, each from one corner to the next.
        static Point[][] Edges(Triangle t)
        {
            return new[] { new[] { t.Vertex1, t.Vertex2 }, new[] { t.Vertex2, t.Vertex3 }, new[] { t.Vertex3, t.Vertex1 } };
        }

        // Positive when a, b and c run counter-clockwise.
        static double Orientation(Point a, Point b, Point c)
        {
            return ((double)b.x - a.x) * ((double)c.y - a.y) - ((double)b.y - a.y) * ((double)c.x - a.x);
        }

        // True when p lies strictly inside the circle through the corners of the counter-clockwise triangle t.
        static bool InCircumcircle(Triangle t, Point p)
        {
            double ax = (double)t.Vertex1.x - p.x, ay = (double)t.Vertex1.y - p.y;
            double bx = (double)t.Vertex2.x - p.x, by = (double)t.Vertex2.y - p.y;
            double cx = (double)t.Vertex3.x - p.x, cy = (double)t.Vertex3.y - p.y;
            return (ax * ax + ay * ay) * (bx * cy - cx * by) - (bx * bx + by * by) * (ax * cy - cx * ay) + (cx * cx + cy * cy) * (ax * by - bx * ay) > 0;
        }

        /// <summary>
        /// The index of the list entry nearest v seen from above, in x and z, whatever its height.
        /// </summary>
        public static int FindVertice(Vector3 v, List<Vector3> list)
        {
            int nearest = 0;
            for (int i = 1; i < list.Count; i++)
            {
                if (FlatDistance(v, list[i]) < FlatDistance(v, list[nearest]))
                    nearest = i;
            }
            return nearest;
        }

        // The distance from a to b seen from above.
        static float FlatDistance(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, 0, a.z - b.z).magnitude;
        }
    }
}
