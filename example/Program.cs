using System;
using System.Collections.Generic;
using System.Linq;
using EasyRoads3Dv3;
using UnityEngine;

// Does the engine's part: makes the objects, fills them as the editor would and calls the builders.
public static class Program
{
    public static void Main()
    {
        // A four-way crossing: road mouths 6 wide on each side, rounded corners between them. The outline
        // runs clockwise seen from above; at each mouth the point typed 2 comes first, then the one typed 1.
        GameObject crossing = new GameObject("crossing");
        ERCrossingPrefabs scr = crossing.AddComponent<ERCrossingPrefabs>();
        ERModularBase baseScript = new ERModularBase { minIndent = 1, minSurrounding = 1 };
        for (int road = 0; road < 4; road++)
        {
            scr.crossingElements.Add(new ERCrossingElement());
            float angle = -road * Mathf.PI / 2;
            // The mouth's two corners, then two points on the rounded corner to the next road.
            Vector3[] points = { new Vector3(-3, 0, 8), new Vector3(3, 0, 8), new Vector3(3.67f, 0, 5.5f), new Vector3(5.5f, 0, 3.67f) };
            int[] types = { 2, 1, 0, 0 };
            for (int p = 0; p < points.Length; p++)
            {
                scr.surfaceVecs.Add(new Vector3(points[p].x * MathF.Cos(angle) - points[p].z * MathF.Sin(angle), 0, points[p].x * MathF.Sin(angle) + points[p].z * MathF.Cos(angle)));
                scr.surfaceVecType.Add(types[p]);
                scr.surfaceConnectionInt.Add(road);
            }
        }
        OOCQCCDOOQ.ODCDQQDDCO(scr, baseScript);
        Mesh surface = scr.surfaceObject.GetComponent<MeshFilter>().sharedMesh;
        Console.WriteLine("surface: " + surface.vertices.Length + " vertices, " + surface.triangles.Length / 3 + " triangles (highest index " + surface.triangles.Max() + "), under " + scr.surfaceObject.transform.parent.name + ", material " + scr.surfaceObject.GetComponent<MeshRenderer>().sharedMaterial.name);
        foreach (ERCrossingElement element in scr.crossingElements)
            Console.WriteLine("  road: indent " + element.leftIndent + "/" + element.rightIndent + ", surrounding " + element.leftSurrounding + "/" + element.rightSurrounding);

        // A straight sidewalk along +z: six edge lists across it (road edge, curb top, sidewalk, outer edge
        // and its foot), each with a start and an end point.
        float[] xs = { 0, 0, 0.25f, 1.75f, 2, 2 };
        float[] ys = { 0, 0.2f, 0.2f, 0.2f, 0.2f, 0 };
        List<List<Vector3>> sourceVecs = new List<List<Vector3>>();
        List<List<Vector2>> sourceUVs = new List<List<Vector2>>();
        List<List<int>> sourceTris = new List<List<int>>();
        List<Vector3> vecs = new List<Vector3>();
        for (int k = 0; k < xs.Length; k++)
        {
            sourceVecs.Add(new List<Vector3> { new Vector3(xs[k], ys[k], 0), new Vector3(xs[k], ys[k], 10) });
            sourceUVs.Add(new List<Vector2> { new Vector2(0, 0), new Vector2(0, 4) });
            sourceTris.Add(new List<int> { vecs.Count, vecs.Count + 1 });
            vecs.AddRange(sourceVecs[k]);
        }
        List<Vector2> uvs = new List<Vector2>(new Vector2[vecs.Count]);
        List<List<int>> triList = new List<List<int>> { new List<int>() };
        QDOQDSQOOQDDD corner = new QDOQDSQOOQDDD { curbDepth = 0.25f, sidewalkWidth1 = 2, outerCurb = true, sidewalkUVs = new List<float> { 0, 0.1f, 0.2f, 0.8f, 0.9f, 1 } };
        OCODDODQQO.ODQDOQOCOD(null, corner, sourceVecs, sourceUVs, sourceTris, ref vecs, ref uvs, ref triList, 0, 0, false);
        Console.WriteLine("corner piece: " + vecs.Count + " vertices, " + triList[0].Count / 3 + " triangles");
        // At the road's end the soft edge takes each list's end index as its first entry.
        List<List<int>> endTris = sourceTris.ConvertAll(t => new List<int> { t[1] });
        OCODDODQQO.OCOQDDDQCO(null, corner, sourceVecs, sourceUVs, endTris, ref vecs, ref uvs, ref triList, 0, 0, 1, false);
        Console.WriteLine("with the end piece: " + vecs.Count + " vertices, " + triList[0].Count / 3 + " triangles");

        // A roundabout ring, clockwise seen from above: 13 cross-sections of three vertices (outer, middle,
        // inner), the last on the first. One side road leaves it between sections 2 and 5.
        List<Vector3> mainLeftPoints = new List<Vector3>();
        List<Vector3> meshVecs = new List<Vector3>();
        List<Vector2> meshUVs = new List<Vector2>();
        for (int t = 0; t < 13; t++)
        {
            float angle = Mathf.PI / 2 - t * Mathf.PI / 6;
            Vector3 dir = new Vector3(MathF.Cos(angle), 0, MathF.Sin(angle));
            mainLeftPoints.Add(dir * 10);
            for (int i = 0; i < 3; i++)
            {
                meshVecs.Add(dir * (10 - 2 * i));
                meshUVs.Add(new Vector2(i / 2f, t));
            }
        }
        Vector3 cornerLeft = Vector3.Lerp(meshVecs[6], meshVecs[9], 0.5f);
        Vector3 cornerRight = Vector3.Lerp(meshVecs[12], meshVecs[15], 0.5f);
        Vector3 outward = (meshVecs[9] + meshVecs[12]).normalized;
        ERRoundaboutElement sideRoad = new ERRoundaboutElement { leftFlag = true, rightFlag = true, leftOuterInt = 2, rightOuterInt = 5 };
        for (int s = 0; s < 3; s++)
        {
            sideRoad.leftOuterSegments.Add(cornerLeft + outward * (2 * s));
            sideRoad.rightOuterSegments.Add(cornerRight + outward * (2 * s));
            sideRoad.leftOuterSegmentsUVs.Add(new Vector2(0, s));
            sideRoad.rightOuterSegmentsUVs.Add(new Vector2(1, s));
        }
        sideRoad.innerRoundaboutPoints.AddRange(new[] { meshVecs[9], meshVecs[12] });
        sideRoad.innerRoundaboutUVs.AddRange(new[] { new Vector2(0.3f, 0), new Vector2(0.7f, 0) });
        List<ERRoundaboutElement> connections = new List<ERRoundaboutElement> { sideRoad };
        List<int> ringTris = new List<int>();
        ERRoundaboutMesh.BuildCornerConnections(connections, mainLeftPoints, ref meshVecs, ref meshUVs, ref ringTris);
        Console.WriteLine("roundabout ring: " + meshVecs.Count + " vertices, " + ringTris.Count / 3 + " triangles");

        List<Vector3> connectionVecs = new List<Vector3>();
        List<Vector2> connectionUVs = new List<Vector2>();
        List<int> connectionTris = new List<int>();
        List<List<int>> materialTris = new List<List<int>>();
        List<Material> materials = new List<Material>();
        ERRoundaboutMesh.BuildConnections(connections, meshVecs, meshVecs.Count, ref connectionVecs, ref connectionUVs, ref connectionTris, ref materialTris, ref materials);
        Console.WriteLine("side road: " + connectionVecs.Count + " vertices, " + connectionTris.Count / 3 + " triangles, road ends at vertices " + string.Join(", ", sideRoad.connectionVecInts));
    }
}
