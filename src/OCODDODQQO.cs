/*
 * Builds the closing geometry where sidewalk and curb strips stop, at a corner or at a path's
 * start or end. Each method pushes the end point of one or more edge rows outward along the row.
 * It appends the new vertices and an equal number of UVs to the shared lists, then adds triangles
 * that stitch those points to vertices already in the mesh and fill the end face. The block start
 * is read before appending, so fixed offsets reach the new vertices. leftrightroad, and startEnd
 * for road ends, pick one of two mirrored windings, and MoveUVByDistance turns distances into V
 * offsets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace EasyRoads3Dv3
{
    /// <summary>
    /// Provides static methods for adding sidewalks and curbs around road crossings.
    /// Contains multiple variants handling various combinations of corners, sidewalks and hard/straight edges.
    /// </summary>
    public class OCODDODQQO : MonoBehaviour
    {
        /// <summary>
        /// Closes a corner with a plain curb cap. By default it adds ten vertices: rows 0, 1 and 4
        /// are pushed curbDepth past their first point and added as pairs, rows 2 and 3 add their
        /// first point once, and a zero-height pair closes the face. The hardEdge branch adds
        /// fourteen vertices and reads eight sourceTris rows. sourceVecs rows 0, 1 and 4 need at
        /// least two points. sidewalkUVs needs five entries, or six when outerCurb is set.
        /// </summary>
        public static void ODQDOQOCOD(ERCrossings scr, QDOQDSQOOQDDD corner, List<List<Vector3>> sourceVecs,
            List<List<Vector2>> sourceUVs, List<List<int>> sourceTris, ref List<Vector3> vecs, ref List<Vector2> uvs,
            ref List<List<int>> triList, int triArrayElement, int leftrightroad, bool hardEdge)
        {
            // Fixed texture scale: every 2.5 units of distance move V by 1. A curbDepth of 0.3
            // therefore becomes a V step of 0.3 / 2.5 = 0.12, and a sidewalkWidth1 of 1.5 a step
            // of 0.6.
            float uvRatio = 2.5f;
            float uvStart;
            List<Vector3> newVecs = new List<Vector3>();
            List<Vector2> newUVs = new List<Vector2>();
            Vector3 v1, vectDir;
            float uvs1;
            int i;

            // The default corner builds one pair per pushed row. The hardEdge branch below repeats
            // the row-1 and row-4 pairs, so that its side strips, its inner end face and its outer
            // end face can each take their own copy.
            if (!hardEdge)
            {
                // The direction runs from the row's second point back to its first, so it
                // continues the row past its start, and the push-out lies curbDepth along it. If
                // the two points coincide, Unity's normalized returns a zero vector, the pushed
                // point stays on the row's start and its V offset is zero.
                vectDir = (sourceVecs[0][0] - sourceVecs[0][1]).normalized;
                v1 = sourceVecs[0][0] + vectDir * corner.curbDepth;
                newVecs.Add(v1);
                // Each pushed position is appended twice. The even copy is used by the side
                // triangles that join existing vertices, and the odd copy by the end face. The two
                // surfaces therefore keep separate vertices and can carry separate UVs, as the
                // row-4 pair below does.
                newVecs.Add(v1);
                // V at the pushed row-0 point is row 0's start V minus the push distance over
                // uvRatio. A start V of 4 with curbDepth 0.3 gives 4 - 0.3 / 2.5 = 3.88. Every
                // later V in this method is measured downward from this uvs1.
                uvs1 = MoveUVByDistance(sourceVecs[0][0], v1, uvRatio, sourceUVs[0][0].y, -1);
                newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));
                newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));

                vectDir = (sourceVecs[1][0] - sourceVecs[1][1]).normalized;
                v1 = sourceVecs[1][0] + vectDir * corner.curbDepth;
                newVecs.Add(v1);
                newVecs.Add(v1);
                // Row 1 reuses uvs1 instead of measuring from its own start V. Both pushed curb
                // points therefore share one V, and only the U column taken from sidewalkUVs
                // differs between them.
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvs1));
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvs1));

                // Rows 2 and 3 add their first point unchanged and only once, because only the end
                // face and the joining triangles use them. Their V lies curbDepth and then
                // sidewalkWidth1 - curbDepth below uvs1, both mapped through uvRatio.
                newVecs.Add((sourceVecs[2][0]));
                uvStart = uvs1 - corner.curbDepth / uvRatio;
                newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

                v1 = sourceVecs[3][0] + vectDir * corner.curbDepth;
                newVecs.Add((sourceVecs[3][0]));
                // V offsets grow with distance across the sidewalk. With sidewalkWidth1 2,
                // curbDepth 0.25 and uvs1 5: the curb step above gives 4.9, this line 5 - 1.75 / 2.5
                // = 4.3, and the full width below gives 5 - 0.8 = 4.2.
                uvStart = uvs1 - (corner.sidewalkWidth1 - corner.curbDepth) / uvRatio;
                newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

                // Row 4 is the far edge, and its two copies get different UVs. The side copy keeps
                // uvs1 in column 4. The end-face copy in column 1 sits a full sidewalkWidth1
                // below: with width 1.5 and uvs1 3.88 that is 3.88 - 0.6 = 3.28.
                vectDir = (sourceVecs[4][0] - sourceVecs[4][1]).normalized;
                v1 = sourceVecs[4][0] + vectDir * corner.curbDepth;
                newVecs.Add(v1);
                newVecs.Add(v1);

                uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
                newUVs.Add(new Vector2(corner.sidewalkUVs[4], uvs1));
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));

                // The row-4 push-out dropped to height 0 closes the bottom of the end face.
                // Vector3 is a struct, so the points already added to newVecs keep their original
                // height.
                v1.y = 0;
                newVecs.Add(v1);
                newVecs.Add(v1);
                // The side copy of the zero-height point, i+8 once appended, is referenced only by
                // the outerCurb triangles below. Without an outer curb it takes U 0, so
                // sidewalkUVs[5] is read only when outerCurb is set.
                if(corner.outerCurb)newUVs.Add(new Vector2(corner.sidewalkUVs[5], uvs1));
                else{
                    newUVs.Add(new Vector2(0, uvs1));
                }

                newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvStart));

                // When a crossings script is passed in, it also collects the new positions in its
                // debugVecs list, in the same order in which they are appended to vecs.
                if (scr != null)
                    scr.debugVecs.AddRange(newVecs);

                // The block start is read before AddRange, so i + k names the k-th new vertex in
                // the combined list. Reading it afterwards would move every offset past the block.
                // The sourceTris values are indices of vertices already in vecs.
                i = vecs.Count;
                vecs.AddRange(newVecs);
                uvs.AddRange(newUVs);
                
                // leftrightroad 0 uses one winding. Any other value uses the same triangles with
                // two indices swapped, which reverses the facing of every triangle for the
                // mirrored side of the road.
                if (leftrightroad == 0)
                {
                    // Side strip: the existing vertices of rows 0 and 1 and the even copies of
                    // their push-outs form a quad from two triangles. A third triangle joins the
                    // row-1 push-out back to row 2's existing vertex.
                    triList[triArrayElement].Add(sourceTris[0][0]);
                    triList[triArrayElement].Add(i);
                    triList[triArrayElement].Add(sourceTris[1][0]);

                    triList[triArrayElement].Add(sourceTris[1][0]);
                    triList[triArrayElement].Add(i);
                    triList[triArrayElement].Add(i + 2);

                    triList[triArrayElement].Add(i + 2);
                    triList[triArrayElement].Add(sourceTris[2][0]);
                    triList[triArrayElement].Add(sourceTris[1][0]);

                    // Outer curb face between rows 4 and 5: the row-4 push-out at its own height
                    // and its zero-height copy form a quad with row 5's existing vertex.
                    // sourceTris needs six rows when outerCurb is set, and five otherwise.
                    if(corner.outerCurb){
                        triList[triArrayElement].Add(sourceTris[5][0]);
                        triList[triArrayElement].Add(sourceTris[4][0]);
                        triList[triArrayElement].Add(i + 8);

                        triList[triArrayElement].Add(sourceTris[4][0]);
                        triList[triArrayElement].Add(i + 6);
                        triList[triArrayElement].Add(i + 8);
                    }

                    // This triangle joins rows 3 and 4 to the even row-4 copy. It is built whether
                    // or not outerCurb is set.
                    triList[triArrayElement].Add(sourceTris[4][0]);
                    triList[triArrayElement].Add(sourceTris[3][0]);
                    triList[triArrayElement].Add(i + 6);

                    // End face: four triangles tile the six-point outline of the row-0 copy, the
                    // zero-height copy, the row-4 copy, row 3, row 2 and the row-1 copy. The
                    // outline uses the odd copies and the two single points.
                    triList[triArrayElement].Add(i + 1);
                    triList[triArrayElement].Add(i + 9);
                    triList[triArrayElement].Add(i + 7);

                    triList[triArrayElement].Add(i + 1);
                    triList[triArrayElement].Add(i + 7);
                    triList[triArrayElement].Add(i + 3);

                    triList[triArrayElement].Add(i + 3);
                    triList[triArrayElement].Add(i + 7);
                    triList[triArrayElement].Add(i + 5);

                    triList[triArrayElement].Add(i + 3);
                    triList[triArrayElement].Add(i + 5);
                    triList[triArrayElement].Add(i + 4);
                }
                else
                {
                    // Mirrored set: the same vertices as the branch above, with the second and
                    // third index of each triangle swapped.
                    triList[triArrayElement].Add(sourceTris[0][0]);
                    triList[triArrayElement].Add(sourceTris[1][0]);
                    triList[triArrayElement].Add(i);

                    triList[triArrayElement].Add(sourceTris[1][0]);
                    triList[triArrayElement].Add(i + 2);
                    triList[triArrayElement].Add(i);

                    triList[triArrayElement].Add(i + 2);
                    triList[triArrayElement].Add(sourceTris[1][0]);
                    triList[triArrayElement].Add(sourceTris[2][0]);

                    if(corner.outerCurb)
                    {
                        triList[triArrayElement].Add(sourceTris[5][0]);
                        triList[triArrayElement].Add(i + 8);
                        triList[triArrayElement].Add(sourceTris[4][0]);

                        triList[triArrayElement].Add(sourceTris[4][0]);
                        triList[triArrayElement].Add(i + 8);
                        triList[triArrayElement].Add(i + 6);
                    }

                    triList[triArrayElement].Add(sourceTris[4][0]);
                    triList[triArrayElement].Add(i + 6);
                    triList[triArrayElement].Add(sourceTris[3][0]);

                    triList[triArrayElement].Add(i + 1);
                    triList[triArrayElement].Add(i + 7);
                    triList[triArrayElement].Add(i + 9);

                    triList[triArrayElement].Add(i + 1);
                    triList[triArrayElement].Add(i + 3);
                    triList[triArrayElement].Add(i + 7);
                    triList[triArrayElement].Add(i + 3);
                    triList[triArrayElement].Add(i + 5);
                    triList[triArrayElement].Add(i + 7);
                    triList[triArrayElement].Add(i + 3);
                    triList[triArrayElement].Add(i + 4);
                    triList[triArrayElement].Add(i + 5);
                }
            }
            else
            {
                // hardEdge corner: this branch adds fourteen vertices. The row-0 push-out comes
                // first, then two pairs each for rows 1 and 4, the single points of rows 2 and 3,
                // and a zero-height pair.
                vectDir = (sourceVecs[0][0] - sourceVecs[0][1]).normalized;
                v1 = sourceVecs[0][0] + vectDir * corner.curbDepth;
                newVecs.Add(v1);
                newVecs.Add(v1);
                uvs1 = MoveUVByDistance(sourceVecs[0][0], v1, uvRatio, sourceUVs[0][0].y, -1);
                newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));
                newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));

                vectDir = (sourceVecs[1][0] - sourceVecs[1][1]).normalized;
                v1 = sourceVecs[1][0] + vectDir * corner.curbDepth;
                newVecs.Add(v1);
                newVecs.Add(v1);
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvs1));
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvs1));

                // Second row-1 pair, at i+4 and i+5, with the same UVs as the first. i+4 is shared
                // by the triangle onto rows 2 and 3 and by the inner end face, which leaves i+2 to
                // the side strip.
                newVecs.Add(v1);
                newVecs.Add(v1);
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvs1));
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvs1));

                newVecs.Add((sourceVecs[2][0]));
                uvStart = uvs1 - corner.curbDepth / uvRatio;
                newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

                v1 = sourceVecs[3][0] + vectDir * corner.curbDepth;
                newVecs.Add((sourceVecs[3][0]));
                uvStart = uvs1 - (corner.sidewalkWidth1 - corner.curbDepth) / uvRatio;
                newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

                vectDir = (sourceVecs[4][0] - sourceVecs[4][1]).normalized;
                v1 = sourceVecs[4][0] + vectDir * corner.curbDepth;
                newVecs.Add(v1);
                newVecs.Add(v1);

                uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
                newUVs.Add(new Vector2(corner.sidewalkUVs[4], uvs1));
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));

                // The second row-4 pair repeats both UVs of the first. i+10 serves the outer curb
                // strip and i+11 the outer end face, while i+8 and i+9 serve the row 4–5 triangle
                // and the inner face.
                newVecs.Add(v1);
                newVecs.Add(v1);
                newUVs.Add(new Vector2(corner.sidewalkUVs[4], uvs1));
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));

                v1.y = 0;
                newVecs.Add(v1);
                newVecs.Add(v1);
                if(corner.outerCurb)newUVs.Add(new Vector2(corner.sidewalkUVs[5], uvs1));
                else{
                    newUVs.Add(new Vector2(0, uvs1));
                }
                newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvStart));

                if (scr != null)
                    scr.debugVecs.AddRange(newVecs);

                i = vecs.Count;
                vecs.AddRange(newVecs);
                uvs.AddRange(newUVs);

                // Offsets in the combined list: i to i+5 hold rows 0 and 1, i+6 and i+7 hold rows
                // 2 and 3, i+8 to i+11 hold the row-4 pairs, and i+12 and i+13 hold the
                // zero-height pair.
                if (leftrightroad == 0)
                {
                    triList[triArrayElement].Add(sourceTris[0][0]);
                    triList[triArrayElement].Add(i);
                    triList[triArrayElement].Add(sourceTris[1][0]);

                    triList[triArrayElement].Add(sourceTris[1][0]);
                    triList[triArrayElement].Add(i);
                    triList[triArrayElement].Add(i + 2);

                    // The second row-1 copy, not the first, is joined to rows 2 and 3. The first
                    // copy stays with the side strip.
                    triList[triArrayElement].Add(i + 4);
                    triList[triArrayElement].Add(sourceTris[3][0]);
                    triList[triArrayElement].Add(sourceTris[2][0]);

                    // This branch builds the outer strip without an outerCurb test. Rows 6 and 7
                    // join the second row-4 copy and the zero-height copy, and rows 4 and 5 get
                    // one triangle onto the first row-4 copy, so sourceTris needs eight rows here.
                    triList[triArrayElement].Add(sourceTris[7][0]);
                    triList[triArrayElement].Add(sourceTris[6][0]);
                    triList[triArrayElement].Add(i + 12);

                    triList[triArrayElement].Add(sourceTris[6][0]);
                    triList[triArrayElement].Add(i + 10);
                    triList[triArrayElement].Add(i + 12);

                    triList[triArrayElement].Add(sourceTris[5][0]);
                    triList[triArrayElement].Add(sourceTris[4][0]);
                    triList[triArrayElement].Add(i + 8);

                    // The end face is two separate quads. The outer one spans the row-0 copy, the
                    // zero-height copy, the second row-4 copy and the first row-1 copy. The inner
                    // one spans the second row-1 copy, rows 2 and 3, and the first row-4 end-face
                    // copy.
                    triList[triArrayElement].Add(i + 1);
                    triList[triArrayElement].Add(i + 13);
                    triList[triArrayElement].Add(i + 11);

                    triList[triArrayElement].Add(i + 1);
                    triList[triArrayElement].Add(i + 11);
                    triList[triArrayElement].Add(i + 3);

                    triList[triArrayElement].Add(i + 6);
                    triList[triArrayElement].Add(i + 4);
                    triList[triArrayElement].Add(i + 9);

                    triList[triArrayElement].Add(i + 6);
                    triList[triArrayElement].Add(i + 9);
                    triList[triArrayElement].Add(i + 7);
                }
                else
                {
                    // Mirrored winding of the same hardEdge triangles, with the second and third
                    // index of each triangle swapped.
                    triList[triArrayElement].Add(sourceTris[0][0]);
                    triList[triArrayElement].Add(sourceTris[1][0]);
                    triList[triArrayElement].Add(i);

                    triList[triArrayElement].Add(sourceTris[1][0]);
                    triList[triArrayElement].Add(i + 2);
                    triList[triArrayElement].Add(i);

                    triList[triArrayElement].Add(i + 4);
                    triList[triArrayElement].Add(sourceTris[2][0]);
                    triList[triArrayElement].Add(sourceTris[3][0]);

                    triList[triArrayElement].Add(sourceTris[7][0]);
                    triList[triArrayElement].Add(i + 12);
                    triList[triArrayElement].Add(sourceTris[6][0]);

                    triList[triArrayElement].Add(sourceTris[6][0]);
                    triList[triArrayElement].Add(i + 12);
                    triList[triArrayElement].Add(i + 10);

                    triList[triArrayElement].Add(sourceTris[5][0]);
                    triList[triArrayElement].Add(i + 8);
                    triList[triArrayElement].Add(sourceTris[4][0]);

                    triList[triArrayElement].Add(i + 1);
                    triList[triArrayElement].Add(i + 11);
                    triList[triArrayElement].Add(i + 13);

                    triList[triArrayElement].Add(i + 1);
                    triList[triArrayElement].Add(i + 3);
                    triList[triArrayElement].Add(i + 11);

                    triList[triArrayElement].Add(i + 6);
                    triList[triArrayElement].Add(i + 9);
                    triList[triArrayElement].Add(i + 4);

                    triList[triArrayElement].Add(i + 6);
                    triList[triArrayElement].Add(i + 7);
                    triList[triArrayElement].Add(i + 9);
                }
            }
        }

        /// <summary>
        /// Builds a bevelled corner from eight edge rows. Rows 0, 1, 6 and 7 are pushed the full
        /// curbDepth, rows 2 and 5 only curbDepth - beveledDepth, and rows 3 and 4 add their first
        /// point once, fourteen vertices in all. Near-side U columns come from the end of
        /// sidewalkUVs and far-side ones from its start, so the list needs at least four entries.
        /// </summary>
        public static void ODCOQQOCOC(ERCrossings scr, QDOQDSQOOQDDD corner, List<List<Vector3>> sourceVecs,
            List<List<Vector2>> sourceUVs, List<List<int>> sourceTris, ref List<Vector3> vecs, ref List<Vector2> uvs,
            ref List<List<int>> triList, int triArrayElement, int leftrightroad, bool hardEdge)
        {
            
            // hardEdge only decides whether this console message is written. The vertices and
            // triangles below do not branch on it.
            if(hardEdge) UnityEngine.Debug.Log("sw1");
            float uvRatio = 2.5f;
            float uvStart;
            List<Vector3> newVecs = new List<Vector3>();
            List<Vector2> newUVs = new List<Vector2>();
            Vector3 v1, vectDir;
            float uvs1;

            vectDir = (sourceVecs[0][0] - sourceVecs[0][1]).normalized;
            v1 = sourceVecs[0][0] + vectDir * corner.curbDepth;
            newVecs.Add(v1);
            newVecs.Add(v1);
            uvs1 = MoveUVByDistance(sourceVecs[0][0], v1, uvRatio, sourceUVs[0][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[corner.sidewalkUVs.Count - 1], uvs1));
            newUVs.Add(new Vector2(corner.sidewalkUVs[corner.sidewalkUVs.Count - 1], uvs1));

            vectDir = (sourceVecs[1][0] - sourceVecs[1][1]).normalized;
            v1 = sourceVecs[1][0] + vectDir * corner.curbDepth;
            newVecs.Add(v1);
            newVecs.Add(v1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[corner.sidewalkUVs.Count - 2], uvs1));
            newUVs.Add(new Vector2(corner.sidewalkUVs[corner.sidewalkUVs.Count - 2], uvs1));

            vectDir = (sourceVecs[2][0] - sourceVecs[2][1]).normalized;
            // Bevel step: row 2 moves only curbDepth - beveledDepth, which is 0.2 for 0.3 and 0.1.
            // Its side copy measures V from row 2's own start: 4 - 0.2 / 2.5 = 3.92. Its end-face
            // copy is measured from uvs1: 3.88 - 0.1 / 2.5 = 3.84.
            v1 = sourceVecs[2][0] + vectDir * (corner.curbDepth - corner.beveledDepth);
            newVecs.Add(v1);
            newVecs.Add(v1);
            uvStart = MoveUVByDistance(sourceVecs[2][0], v1, uvRatio, sourceUVs[2][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[corner.sidewalkUVs.Count - 3], uvStart));
            uvStart = uvs1 - corner.beveledDepth / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[corner.sidewalkUVs.Count - 3], uvStart));

            // Rows 3 and 4 are single points in column Count - 4. Their V lies curbDepth and
            // sidewalkWidth1 - curbDepth below uvs1.
            newVecs.Add(sourceVecs[3][0]);
            uvStart = uvs1 - corner.curbDepth / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[corner.sidewalkUVs.Count - 4], uvStart));

            newVecs.Add((sourceVecs[4][0]));
            uvStart = uvs1 - (corner.sidewalkWidth1 - corner.curbDepth) / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[corner.sidewalkUVs.Count - 4], uvStart));

            // Row 5 mirrors row 2 on the far side. Its end-face V is sidewalkWidth1 - beveledDepth
            // below uvs1: with width 1.5 and bevel 0.1, 3.88 - 1.4 / 2.5 = 3.32.
            vectDir = (sourceVecs[5][0] - sourceVecs[5][1]).normalized;
            v1 = sourceVecs[5][0] + vectDir * (corner.curbDepth - corner.beveledDepth);
            newVecs.Add(v1);
            newVecs.Add(v1);
            uvStart = MoveUVByDistance(sourceVecs[5][0], v1, uvRatio, sourceUVs[5][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));
            uvStart = uvs1 - (corner.sidewalkWidth1 - corner.beveledDepth) / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[corner.sidewalkUVs.Count - 3], uvStart));

            // Rows 6 and 7 are pushed the full curbDepth. Their side copies take V from their own
            // start points, and their end-face copies sit a full sidewalkWidth1 below uvs1.
            vectDir = (sourceVecs[6][0] - sourceVecs[6][1]).normalized;
            v1 = sourceVecs[6][0] + vectDir * corner.curbDepth;
            newVecs.Add(v1);
            newVecs.Add(v1);
            uvStart = MoveUVByDistance(sourceVecs[6][0], v1, uvRatio, sourceUVs[6][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));
            uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[corner.sidewalkUVs.Count - 2], uvStart));

            vectDir = (sourceVecs[7][0] - sourceVecs[7][1]).normalized;
            v1 = sourceVecs[7][0] + vectDir * corner.curbDepth;
            newVecs.Add(v1);
            newVecs.Add(v1);
            uvStart = MoveUVByDistance(sourceVecs[7][0], v1, uvRatio, sourceUVs[7][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvStart));
            uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[corner.sidewalkUVs.Count - 1], uvStart));

            // Offsets: i to i+3 hold rows 0 and 1, i+4 and i+5 hold row 2, i+6 and i+7 hold rows 3
            // and 4, and i+8 to i+13 hold the pairs of rows 5, 6 and 7.
            var i = vecs.Count;
            vecs.AddRange(newVecs);
            uvs.AddRange(newUVs);
            if (leftrightroad == 0)
            {
                // Near side strip: five triangles join the existing vertices of rows 0 to 3 to the
                // even copies of the row-0, row-1 and row-2 push-outs, fanning around row 1.
                triList[triArrayElement].Add(sourceTris[0][0]);
                triList[triArrayElement].Add(i);
                triList[triArrayElement].Add(sourceTris[1][0]);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i);
                triList[triArrayElement].Add(i + 2);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(i + 4);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i + 4);
                triList[triArrayElement].Add(sourceTris[2][0]);

                triList[triArrayElement].Add(sourceTris[2][0]);
                triList[triArrayElement].Add(i + 4);
                triList[triArrayElement].Add(sourceTris[3][0]);

                // Far side strip, mirroring the near one: rows 4 to 7 are joined to the even
                // copies of the row-5, row-6 and row-7 push-outs, fanning around row 6.
                triList[triArrayElement].Add(sourceTris[7][0]);
                triList[triArrayElement].Add(sourceTris[6][0]);
                triList[triArrayElement].Add(i + 12);

                triList[triArrayElement].Add(i + 12);
                triList[triArrayElement].Add(sourceTris[6][0]);
                triList[triArrayElement].Add(i + 10);

                triList[triArrayElement].Add(sourceTris[6][0]);
                triList[triArrayElement].Add(i + 8);
                triList[triArrayElement].Add(i + 10);

                triList[triArrayElement].Add(sourceTris[6][0]);
                triList[triArrayElement].Add(sourceTris[5][0]);
                triList[triArrayElement].Add(i + 8);

                triList[triArrayElement].Add(sourceTris[5][0]);
                triList[triArrayElement].Add(sourceTris[4][0]);
                triList[triArrayElement].Add(i + 8);

                // End face: six triangles tile the eight-point outline made of the odd copies and
                // the two single points. Taken by row, it runs 0, 7, 6, 5, 4, 3, 2, 1.
                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 13);
                triList[triArrayElement].Add(i + 3);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 13);
                triList[triArrayElement].Add(i + 11);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 11);
                triList[triArrayElement].Add(i + 5);

                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 11);
                triList[triArrayElement].Add(i + 9);

                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 9);
                triList[triArrayElement].Add(i + 7);

                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 7);
                triList[triArrayElement].Add(i + 6);
            }
            else
            {
                // Mirrored winding: the same eleven triangles with the second and third index of
                // each swapped.
                triList[triArrayElement].Add(sourceTris[0][0]);
                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(i);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i + 4);
                triList[triArrayElement].Add(i + 2);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(sourceTris[2][0]);
                triList[triArrayElement].Add(i + 4);

                triList[triArrayElement].Add(sourceTris[2][0]);
                triList[triArrayElement].Add(sourceTris[3][0]);
                triList[triArrayElement].Add(i + 4);

                triList[triArrayElement].Add(sourceTris[7][0]);
                triList[triArrayElement].Add(i + 12);
                triList[triArrayElement].Add(sourceTris[6][0]);

                triList[triArrayElement].Add(i + 12);
                triList[triArrayElement].Add(i + 10);
                triList[triArrayElement].Add(sourceTris[6][0]);

                triList[triArrayElement].Add(sourceTris[6][0]);
                triList[triArrayElement].Add(i + 10);
                triList[triArrayElement].Add(i + 8);

                triList[triArrayElement].Add(sourceTris[6][0]);
                triList[triArrayElement].Add(i + 8);
                triList[triArrayElement].Add(sourceTris[5][0]);

                triList[triArrayElement].Add(sourceTris[5][0]);
                triList[triArrayElement].Add(i + 8);
                triList[triArrayElement].Add(sourceTris[4][0]);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 13);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 11);
                triList[triArrayElement].Add(i + 13);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 11);

                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 9);
                triList[triArrayElement].Add(i + 11);

                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 7);
                triList[triArrayElement].Add(i + 9);

                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 6);
                triList[triArrayElement].Add(i + 7);
            }
            // newVecs is not changed once it is added to vecs, so adding the debug copy after the
            // triangles gives the same data as in the other variants.
            if (scr != null)
                scr.debugVecs.AddRange(newVecs);
        }

        /// <summary>
        /// Plain corner that uses the same ten-vertex layout and triangles as the default branch of
        /// ODQDOQOCOD. Here the zero-height side copy always takes U from sidewalkUVs[5], so the
        /// list needs six entries even without an outer curb.
        /// </summary>
        public static void OCCCCDQODC(ERCrossings scr, QDOQDSQOOQDDD corner, List<List<Vector3>> sourceVecs,
            List<List<Vector2>> sourceUVs, List<List<int>> sourceTris, ref List<Vector3> vecs, ref List<Vector2> uvs,
            ref List<List<int>> triList, int triArrayElement, int leftrightroad, bool hardEdge)
        {
            if(hardEdge) UnityEngine.Debug.Log("sw2");
            float uvRatio = 2.5f;
            float uvStart;
            List<Vector3> newVecs = new List<Vector3>();
            List<Vector2> newUVs = new List<Vector2>();
            Vector3 v1, vectDir;
            float uvs1;

            // Row 0 is pushed curbDepth past its first point. Its V, uvs1, is the base for every
            // other V offset in this method.
            vectDir = (sourceVecs[0][0] - sourceVecs[0][1]).normalized;
            v1 = sourceVecs[0][0] + vectDir * corner.curbDepth;
            newVecs.Add(v1);
            newVecs.Add(v1);
            uvs1 = MoveUVByDistance(sourceVecs[0][0], v1, uvRatio, sourceUVs[0][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));

            vectDir = (sourceVecs[1][0] - sourceVecs[1][1]).normalized;
            v1 = sourceVecs[1][0] + vectDir * corner.curbDepth;
            newVecs.Add(v1);
            newVecs.Add(v1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvs1));
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvs1));

            newVecs.Add((sourceVecs[2][0]));
            uvStart = uvs1 - corner.curbDepth / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

            // Rows 2 and 3 contribute their first point unchanged, once each, in column 2.
            v1 = sourceVecs[3][0] + vectDir * corner.curbDepth;
            newVecs.Add((sourceVecs[3][0]));
            uvStart = uvs1 - (corner.sidewalkWidth1 - corner.curbDepth) / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

            vectDir = (sourceVecs[4][0] - sourceVecs[4][1]).normalized;
            v1 = sourceVecs[4][0] + vectDir * corner.curbDepth;
            newVecs.Add(v1);
            newVecs.Add(v1);
            uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[4], uvs1));
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));

            // The row-4 push-out dropped to height 0. Its side copy, i+8, is referenced only by
            // the outerCurb triangles.
            v1.y = 0;
            newVecs.Add(v1);
            newVecs.Add(v1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[5], uvs1));
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvStart));

            if (scr != null)
                scr.debugVecs.AddRange(newVecs);

            // The block start is read before vertices are appended, so offsets i to i+9 reach the
            // ten new vertices.
            var i = vecs.Count;
            vecs.AddRange(newVecs);
            uvs.AddRange(newUVs);

            if (leftrightroad == 0)
            {
                triList[triArrayElement].Add(sourceTris[0][0]);
                triList[triArrayElement].Add(i);
                triList[triArrayElement].Add(sourceTris[1][0]);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i);
                triList[triArrayElement].Add(i + 2);

                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(sourceTris[2][0]);
                triList[triArrayElement].Add(sourceTris[1][0]);
                // The outer curb quad over rows 4 and 5 is only added when outerCurb is set. The
                // remaining triangles are the same either way.
                if(corner.outerCurb){
                    triList[triArrayElement].Add(sourceTris[5][0]);
                    triList[triArrayElement].Add(sourceTris[4][0]);
                    triList[triArrayElement].Add(i + 8);

                    triList[triArrayElement].Add(sourceTris[4][0]);
                    triList[triArrayElement].Add(i + 6);
                    triList[triArrayElement].Add(i + 8);
                }

                triList[triArrayElement].Add(sourceTris[4][0]);
                triList[triArrayElement].Add(sourceTris[3][0]);
                triList[triArrayElement].Add(i + 6);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 9);
                triList[triArrayElement].Add(i + 7);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 7);
                triList[triArrayElement].Add(i + 3);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 7);
                triList[triArrayElement].Add(i + 5);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 4);
            }
            else
            {
                triList[triArrayElement].Add(sourceTris[0][0]);
                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(i);

                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(sourceTris[2][0]);

                if(corner.outerCurb)
                {
                    triList[triArrayElement].Add(sourceTris[5][0]);
                    triList[triArrayElement].Add(i + 8);
                    triList[triArrayElement].Add(sourceTris[4][0]);

                    triList[triArrayElement].Add(sourceTris[4][0]);
                    triList[triArrayElement].Add(i + 8);
                    triList[triArrayElement].Add(i + 6);
                }

                triList[triArrayElement].Add(sourceTris[4][0]);
                triList[triArrayElement].Add(i + 6);
                triList[triArrayElement].Add(sourceTris[3][0]);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 7);
                triList[triArrayElement].Add(i + 9);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 7);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 7);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 4);
                triList[triArrayElement].Add(i + 5);
            }
        }

        /// <summary>
        /// Bevelled version of the ten-vertex corner. Rows 1 and 4 are pushed only curbDepth -
        /// beveledDepth, and row 5, pushed the full curbDepth at its own height, takes the place of
        /// the zero-height pair. The triangles match OCCCCDQODC index for index.
        /// </summary>
        public static void ODDOOODCQQ(ERCrossings scr, QDOQDSQOOQDDD corner, List<List<Vector3>> sourceVecs,
            List<List<Vector2>> sourceUVs, List<List<int>> sourceTris, ref List<Vector3> vecs, ref List<Vector2> uvs,
            ref List<List<int>> triList, int triArrayElement, int leftrightroad, bool hardEdge)
        {
            if(hardEdge) UnityEngine.Debug.Log("sw3");
            float uvRatio = 2.5f;
            float uvStart;
            List<Vector3> newVecs = new List<Vector3>();
            List<Vector2> newUVs = new List<Vector2>();
            Vector3 v1, vectDir;
            float uvs1;

            vectDir = (sourceVecs[0][0] - sourceVecs[0][1]).normalized;
            v1 = sourceVecs[0][0] + vectDir * corner.curbDepth;
            newVecs.Add(v1);
            newVecs.Add(v1);
            uvs1 = MoveUVByDistance(sourceVecs[0][0], v1, uvRatio, sourceUVs[0][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));

            vectDir = (sourceVecs[1][0] - sourceVecs[1][1]).normalized;
            v1 = sourceVecs[1][0] + vectDir * (corner.curbDepth - corner.beveledDepth);
            newVecs.Add(v1);
            newVecs.Add(v1);
            // The row-1 side copy measures V from row 1's own start. With a start of 4 and a push
            // of 0.3 - 0.1 = 0.2 this gives 3.92. The end-face copy lies beveledDepth below uvs1.
            uvStart = MoveUVByDistance(sourceVecs[1][0], v1, uvRatio, sourceUVs[1][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));
            uvStart = uvs1 - corner.beveledDepth / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));

            newVecs.Add(sourceVecs[2][0]);
            uvStart = uvs1 - corner.curbDepth / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

            newVecs.Add(sourceVecs[3][0]);
            uvStart = uvs1 - (corner.sidewalkWidth1 - corner.curbDepth) / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

            vectDir = (sourceVecs[4][0] - sourceVecs[4][1]).normalized;
            v1 = sourceVecs[4][0] + vectDir * (corner.curbDepth - corner.beveledDepth);
            newVecs.Add(v1);
            newVecs.Add(v1);
            // Row 4 mirrors row 1: its side copy uses its own start V, and its end-face V lies
            // sidewalkWidth1 - beveledDepth below uvs1.
            uvStart = MoveUVByDistance(sourceVecs[4][0], v1, uvRatio, sourceUVs[4][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[4], uvStart));
            uvStart = uvs1 - (corner.sidewalkWidth1 - corner.beveledDepth) / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));

            // Row 5 is pushed the full curbDepth and keeps its height. In the outerCurb quad, i+8
            // is this point, not a zero-height one.
            vectDir = (sourceVecs[5][0] - sourceVecs[5][1]).normalized;
            v1 = sourceVecs[5][0] + vectDir * corner.curbDepth;
            newVecs.Add(v1);
            newVecs.Add(v1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[5], uvs1));
            uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvStart));

            if (scr != null)
                scr.debugVecs.AddRange(newVecs);

            var i = vecs.Count;
            vecs.AddRange(newVecs);
            uvs.AddRange(newUVs);

            // Same winding rule and offsets as the plain corner: i+6 and i+7 are the row-4 bevel
            // pair, i+8 and i+9 the row-5 pair.
            if (leftrightroad == 0)
            {
                triList[triArrayElement].Add(sourceTris[0][0]);
                triList[triArrayElement].Add(i);
                triList[triArrayElement].Add(sourceTris[1][0]);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i);
                triList[triArrayElement].Add(i + 2);

                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(sourceTris[2][0]);
                triList[triArrayElement].Add(sourceTris[1][0]);
                if(corner.outerCurb){
                    triList[triArrayElement].Add(sourceTris[5][0]);
                    triList[triArrayElement].Add(sourceTris[4][0]);
                    triList[triArrayElement].Add(i + 8);

                    triList[triArrayElement].Add(sourceTris[4][0]);
                    triList[triArrayElement].Add(i + 6);
                    triList[triArrayElement].Add(i + 8);
                }

                triList[triArrayElement].Add(sourceTris[4][0]);
                triList[triArrayElement].Add(sourceTris[3][0]);
                triList[triArrayElement].Add(i + 6);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 9);
                triList[triArrayElement].Add(i + 7);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 7);
                triList[triArrayElement].Add(i + 3);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 7);
                triList[triArrayElement].Add(i + 5);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 4);
            }
            else
            {
                triList[triArrayElement].Add(sourceTris[0][0]);
                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(i);

                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(sourceTris[2][0]);
                if(corner.outerCurb)
                {
                    triList[triArrayElement].Add(sourceTris[5][0]);
                    triList[triArrayElement].Add(i + 8);
                    triList[triArrayElement].Add(sourceTris[4][0]);

                    triList[triArrayElement].Add(sourceTris[4][0]);
                    triList[triArrayElement].Add(i + 8);
                    triList[triArrayElement].Add(i + 6);
                }

                triList[triArrayElement].Add(sourceTris[4][0]);
                triList[triArrayElement].Add(i + 6);
                triList[triArrayElement].Add(sourceTris[3][0]);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 7);
                triList[triArrayElement].Add(i + 9);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 7);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 7);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 4);
                triList[triArrayElement].Add(i + 5);
            }
        }

        /// <summary>
        /// Short end piece with six vertices. Only row 0 is pushed out. A second pair is placed
        /// sidewalkWidth1 from that point, aimed at the last row's first point, and rows 1 and 2
        /// add their first point. sourceTris needs four rows.
        /// </summary>
        public static void OQCQDOQDOD(ERCrossings scr, QDOQDSQOOQDDD corner, List<List<Vector3>> sourceVecs,
            List<List<Vector2>> sourceUVs, List<List<int>> sourceTris, ref List<Vector3> vecs, ref List<Vector2> uvs,
            ref List<List<int>> triList, int triArrayElement, int leftrightroad, bool hardEdge)
        {
            if(hardEdge) UnityEngine.Debug.Log("sw4");
            float uvRatio = 2.5f;
            float uvStart;
            List<Vector3> newVecs = new List<Vector3>();
            List<Vector2> newUVs = new List<Vector2>();
            Vector3 v1, v2, v3, vectDir;
            float uvs1;

            vectDir = (sourceVecs[0][0] - sourceVecs[0][1]).normalized;
            v1 = sourceVecs[0][0] + vectDir * corner.curbDepth;
            newVecs.Add(v1);
            newVecs.Add(v1);
            uvs1 = MoveUVByDistance(sourceVecs[0][0], v1, uvRatio, sourceUVs[0][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));

            // The aim point is the last row's first point with its height set to 0. The direction
            // starts at row 0's unflattened first point, so any height on row 0 still tilts it.
            v3 = sourceVecs[sourceVecs.Count - 1][0];
            v3.y = 0;
            vectDir = (v3 - sourceVecs[0][0]).normalized;
            // v2 lies sidewalkWidth1 from the row-0 push-out. Its side copy keeps uvs1 in column
            // 3, and its end-face copy drops by the full width: with 1.5 and uvs1 3.88 that is
            // 3.28.
            v2 = v1 + vectDir * corner.sidewalkWidth1;
            newVecs.Add(v2);
            newVecs.Add(v2);
            newUVs.Add(new Vector2(corner.sidewalkUVs[3], uvs1));
            uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvStart));

            newVecs.Add(sourceVecs[1][0]);
            uvStart = uvs1 - corner.curbDepth / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));

            newVecs.Add(sourceVecs[2][0]);
            uvStart = uvs1 - (corner.sidewalkWidth1 - corner.curbDepth) / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));

            if (scr != null)
                scr.debugVecs.AddRange(newVecs);

            var i = vecs.Count;
            vecs.AddRange(newVecs);
            uvs.AddRange(newUVs);

            // One triangle joins rows 0 and 1 to the row-0 push-out, and one joins rows 2 and 3 to
            // v2. Two triangles fill the end face: row-0 copy, v2 copy, row 2, row 1.
            if (leftrightroad == 0)
            {
                triList[triArrayElement].Add(sourceTris[0][0]);
                triList[triArrayElement].Add(i);
                triList[triArrayElement].Add(sourceTris[1][0]);

                triList[triArrayElement].Add(sourceTris[3][0]);
                triList[triArrayElement].Add(sourceTris[2][0]);
                triList[triArrayElement].Add(i + 2);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 5);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 4);
            }
            else
            {
                triList[triArrayElement].Add(sourceTris[0][0]);
                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i);

                triList[triArrayElement].Add(sourceTris[3][0]);
                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(sourceTris[2][0]);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 3);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 4);
                triList[triArrayElement].Add(i + 5);
            }
        }

        /// <summary>
        /// Adds the curb and sidewalk end piece at the start or the end of a road path.
        /// </summary>
        /// <param name="scr">ER script receiving debug data</param>
        /// <param name="corner">QDOQDSQOOQDDD reference object with lots of corner information</param>
        /// <param name="sourceVecs">collection of vector3 lists containing path edge positions</param>
        /// <param name="sourceUVs">collection of vector2 lists containing path edge UVs</param>
        /// <param name="sourceTris">collection of integer indexes, representing points of the triangles on the path edges</param>
        /// <param name="vecs">Vertex list the new vertices are appended to</param>
        /// <param name="uvs">UV list the new UVs are appended to</param>
        /// <param name="triList">Triangle index lists</param>
        /// <param name="triArrayElement">Index of the triangle list that receives the new triangles</param>
        /// <param name="leftrightroad">Whether it's a left or right hand road</param>
        /// <param name="startEnd">0 is start, 1 is end</param>
        /// <param name="hardEdge">Whether the end is a simple square edge</param>
        public static void OCOQDDDQCO(ERCrossings scr, QDOQDSQOOQDDD corner, List<List<Vector3>> sourceVecs,
            List<List<Vector2>> sourceUVs, List<List<int>> sourceTris, ref List<Vector3> vecs, ref List<Vector2> uvs,
            ref List<List<int>> triList, int triArrayElement, int leftrightroad, int startEnd, bool hardEdge)
        {
            if(hardEdge) UnityEngine.Debug.Log("simple square no outer curb");
            float uvRatio = 2.5f;
            float uvStart, uvStart2;
            List<Vector3> newVecs = new List<Vector3>();
            List<Vector2> newUVs = new List<Vector2>();
            Vector3 v1, v2, v3, vectDir;
            // Column of each sourceTris row used by the hardEdge branch: 0 at the start, 1 at the
            // end. Each row must therefore hold both entries.
            int sourceBank = 0;
            float uvs1, vertSlope;
            int returnCount;
            float elev;
            
            if(!hardEdge)
            {
                // startEnd picks the end of each row: the first two points at the start, the last
                // two at the end. Either way, the direction continues the row past the chosen end.
                if (startEnd == 0)
                {
                    v1 = sourceVecs[0][0];
                    v2 = sourceVecs[0][1];
                }
                else
                {
                    v1 = sourceVecs[0][sourceVecs[0].Count - 1];
                    v2 = sourceVecs[0][sourceVecs[0].Count - 2];
                }
                vectDir = (v1 - v2).normalized;
                v3 = v1 + vectDir * corner.curbDepth;
                newVecs.Add(v3);
                newVecs.Add(v3);
                // At the start V drops past the first point, and at the end it rises past the
                // last, through the dir argument. An end V of 12 with curbDepth 0.3 gives 12 + 0.3
                // / 2.5 = 12.12.
                if (startEnd == 0) uvs1 = MoveUVByDistance(v1, v3, uvRatio, sourceUVs[0][0].y, -1);
                else uvs1 = MoveUVByDistance(v1, v3, uvRatio, sourceUVs[0][sourceVecs[0].Count - 1].y, 1);
                newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));
                newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));
            
                if (startEnd == 0)
                {
                    v1 = sourceVecs[1][0];
                    v2 = sourceVecs[1][1];
                }
                else
                {
                    v1 = sourceVecs[1][sourceVecs[1].Count - 1];
                    v2 = sourceVecs[1][sourceVecs[1].Count - 2];
                }
                vectDir = (v1 - v2).normalized;
                v3 = v1 + vectDir * corner.curbDepth;
                newVecs.Add(v3);
                newVecs.Add(v3);
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvs1));
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvs1));
            
                if (startEnd == 0)
                {
                    v1 = sourceVecs[2][0];
                }
                else
                {
                    v1 = sourceVecs[2][sourceVecs[2].Count - 1];
                }
                newVecs.Add(v1);
                uvStart = uvs1 - corner.curbDepth / uvRatio;
                newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));
            
                if (startEnd == 0)
                {
                    v1 = sourceVecs[3][0];
                }
                else
                {
                    v1 = sourceVecs[3][sourceVecs[3].Count - 1];
                }
                v3 = v1 + vectDir * corner.curbDepth;
                if (startEnd == 0)
                {
                    newVecs.Add((sourceVecs[3][0]));
                }
                else
                {
                    newVecs.Add(sourceVecs[3][sourceVecs[3].Count - 1]);
                }

                // At both ends, the row-2, row-3 and row-4 V values are measured downward from
                // uvs1, just as in the corner methods.
                uvStart = uvs1 - (corner.sidewalkWidth1 - corner.curbDepth) / uvRatio;
                newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

                if (startEnd == 0)
                {
                    v1 = sourceVecs[4][0];
                    v2 = sourceVecs[4][1];
                }
                else
                {
                    v1 = sourceVecs[4][sourceVecs[4].Count - 1];
                    v2 = sourceVecs[4][sourceVecs[4].Count - 2];
                }
                vectDir = (v1 - v2).normalized;
                // Row 4 adds its chosen end point unchanged at returnCount + 6, then its push-out
                // at + 7 and a zero-height copy at + 8. Together with the row-0 and row-1 pairs
                // and rows 2 and 3, that makes nine vertices.
                v3 = v1;
                newVecs.Add(v3);
                uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
                newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

                v3 = v1 + vectDir * corner.curbDepth;
                newVecs.Add(v3);
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));

                v3.y = 0;
                newVecs.Add(v3);
                newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvStart));

                if (scr != null)
                    scr.debugVecs.AddRange(newVecs);

                // returnCount is the block start, read before AddRange so that returnCount + k
                // reaches the k-th new vertex.
                returnCount = vecs.Count;
                vecs.AddRange(newVecs);
                uvs.AddRange(newUVs);
                
                // Switching side and switching from start to end each reverse the facing. So (0,
                // start) and (1, end) share one winding, and the other two combinations share the
                // reversed one.
                if ((leftrightroad == 0 && startEnd == 0) || (leftrightroad == 1 && startEnd == 1))
                {
                    triList[triArrayElement].Add(sourceTris[0][0]);
                    triList[triArrayElement].Add(returnCount);
                    triList[triArrayElement].Add(sourceTris[1][0]);

                    triList[triArrayElement].Add(sourceTris[1][0]);
                    triList[triArrayElement].Add(returnCount);
                    triList[triArrayElement].Add(returnCount + 2);

                    triList[triArrayElement].Add(returnCount + 2);
                    triList[triArrayElement].Add(sourceTris[2][0]);
                    triList[triArrayElement].Add(sourceTris[1][0]);

                    // End face: five triangles tile the seven-point outline of the row-0 copy, the
                    // zero-height copy, the row-4 push-out, row 4, row 3, row 2 and the row-1
                    // copy.
                    triList[triArrayElement].Add(returnCount + 1);
                    triList[triArrayElement].Add(returnCount + 8);
                    triList[triArrayElement].Add(returnCount + 7);

                    triList[triArrayElement].Add(returnCount + 1);
                    triList[triArrayElement].Add(returnCount + 7);
                    triList[triArrayElement].Add(returnCount + 3);

                    triList[triArrayElement].Add(returnCount + 3);
                    triList[triArrayElement].Add(returnCount + 7);
                    triList[triArrayElement].Add(returnCount + 5);

                    triList[triArrayElement].Add(returnCount + 3);
                    triList[triArrayElement].Add(returnCount + 5);
                    triList[triArrayElement].Add(returnCount + 4);

                    triList[triArrayElement].Add(returnCount + 5);
                    triList[triArrayElement].Add(returnCount + 7);
                    triList[triArrayElement].Add(returnCount + 6);
                }
                else
                {
                    triList[triArrayElement].Add(sourceTris[0][0]);
                    triList[triArrayElement].Add(sourceTris[1][0]);
                    triList[triArrayElement].Add(returnCount);
                    
                    triList[triArrayElement].Add(sourceTris[1][0]);
                    triList[triArrayElement].Add(returnCount + 2);
                    triList[triArrayElement].Add(returnCount);

                    triList[triArrayElement].Add(returnCount + 2);
                    triList[triArrayElement].Add(sourceTris[1][0]);
                    triList[triArrayElement].Add(sourceTris[2][0]);

                    triList[triArrayElement].Add(returnCount + 1);
                    triList[triArrayElement].Add(returnCount + 7);
                    triList[triArrayElement].Add(returnCount + 8);

                    triList[triArrayElement].Add(returnCount + 1);
                    triList[triArrayElement].Add(returnCount + 3);
                    triList[triArrayElement].Add(returnCount + 7);

                    triList[triArrayElement].Add(returnCount + 3);
                    triList[triArrayElement].Add(returnCount + 5);
                    triList[triArrayElement].Add(returnCount + 7);

                    triList[triArrayElement].Add(returnCount + 3);
                    triList[triArrayElement].Add(returnCount + 4);
                    triList[triArrayElement].Add(returnCount + 5);

                    triList[triArrayElement].Add(returnCount + 5);
                    triList[triArrayElement].Add(returnCount + 6);
                    triList[triArrayElement].Add(returnCount + 7);
                }
            }
            else
            {
                // Hard end: the same fourteen-vertex layout as the hardEdge corner, except that
                // the last pair is lowered by elev. V is based on uvStart, and the sourceTris
                // column comes from sourceBank.
                if (startEnd == 0)
                {
                    v1 = sourceVecs[0][0];
                    v2 = sourceVecs[0][1];
                    sourceBank = 0;
                }
                else
                {
                    v1 = sourceVecs[0][sourceVecs[0].Count - 1];
                    v2 = sourceVecs[0][sourceVecs[0].Count - 2];
                    sourceBank = 1;
                }
                vertSlope = v1.y;
                // Height of list 1 over list 0 at the chosen end. The last pair of list-4 points is
                // lowered by this amount instead of being set to zero. With list 1 at 0.2 and list
                // 0 at 0, that pair ends 0.2 below the pushed-out list-4 point.
                if(startEnd == 0) elev = sourceVecs[1][0].y - sourceVecs[0][0].y;
                else elev = sourceVecs[1][sourceVecs[1].Count - 1].y -  sourceVecs[0][sourceVecs[0].Count - 1].y;
                uvStart = 0;
                vectDir = (v1 - v2).normalized;
                v3 = v1 + vectDir * corner.curbDepth;
                newVecs.Add(v3);
                newVecs.Add(v3);
                if (startEnd == 0) uvStart = MoveUVByDistance(v1, v3, uvRatio, sourceUVs[0][0].y, -1);
                else uvStart = MoveUVByDistance(v1, v3, uvRatio, sourceUVs[0][sourceVecs[0].Count - 1].y, 1);
                // uvStart plays the role that uvs1 has elsewhere. uvStart2 holds the offsets below
                // it for rows 2, 3 and 4.
                newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvStart));
                newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvStart));
            
                if (startEnd == 0)
                {
                    v1 = sourceVecs[1][0];
                    v2 = sourceVecs[1][1];
                }
                else
                {
                    v1 = sourceVecs[1][sourceVecs[1].Count - 1];
                    v2 = sourceVecs[1][sourceVecs[1].Count - 2];
                }
                vectDir = (v1 - v2).normalized;
                v3 = v1 + vectDir * corner.curbDepth;
                newVecs.Add(v3);
                newVecs.Add(v3);
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));

                newVecs.Add(v3);
                newVecs.Add(v3);
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));

                if (startEnd == 0)
                {
                    v1 = sourceVecs[2][0];
                }
                else
                {
                    v1 = sourceVecs[2][sourceVecs[2].Count - 1];
                }
                newVecs.Add(v1);
                uvStart2 = uvStart - corner.curbDepth / uvRatio;
                newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart2));
            
                if (startEnd == 0)
                {
                    v1 = sourceVecs[3][0];
                }
                else
                {
                    v1 = sourceVecs[3][sourceVecs[3].Count - 1];
                }
                v3 = sourceVecs[3][0] + vectDir * corner.curbDepth;
                if (startEnd == 0)
                {
                    newVecs.Add(sourceVecs[3][0]);
                }
                else
                {
                    newVecs.Add(sourceVecs[3][sourceVecs[3].Count - 1]);
                }
                uvStart2 = uvStart - (corner.sidewalkWidth1 - corner.curbDepth) / uvRatio;
                newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart2));
            
                if (startEnd == 0)
                {
                    v1 = sourceVecs[4][0];
                    v2 = sourceVecs[4][1];
                }
                else
                {
                    v1 = sourceVecs[4][sourceVecs[4].Count - 1];
                    v2 = sourceVecs[4][sourceVecs[4].Count - 2];
                }
                vectDir = (v1 - v2).normalized;
                v3 = v1 + vectDir * corner.curbDepth;
                newVecs.Add(v3);
                newVecs.Add(v3);
                uvStart2 = uvStart - corner.sidewalkWidth1 / uvRatio;
                newUVs.Add(new Vector2(corner.sidewalkUVs[4], uvStart));
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart2));

                newVecs.Add(v3);
                newVecs.Add(v3);
                newUVs.Add(new Vector2(corner.sidewalkUVs[4], uvStart));
                newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart2));

                v3.y = v3.y  - elev;
                newVecs.Add(v3);
                newVecs.Add(v3);
                
                // With an outer curb, the lowered side copy takes column 4. Without one, it takes
                // U 0.
                if(corner.outerCurb)newUVs.Add(new Vector2(corner.sidewalkUVs[4], uvStart));
                else{
                    newUVs.Add(new Vector2(0, uvStart));
                }
                
                newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvStart2));

                if (scr != null)
                    scr.debugVecs.AddRange(newVecs);

                returnCount = vecs.Count;
                vecs.AddRange(newVecs);
                uvs.AddRange(newUVs);

                if ((leftrightroad == 0 && startEnd == 0) || (leftrightroad == 1 && startEnd == 1))
                {
                    triList[triArrayElement].Add(sourceTris[0][sourceBank]);
                    triList[triArrayElement].Add(returnCount);
                    triList[triArrayElement].Add(sourceTris[1][sourceBank]);

                    triList[triArrayElement].Add(sourceTris[1][sourceBank]);
                    triList[triArrayElement].Add(returnCount);
                    triList[triArrayElement].Add(returnCount + 2);

                    triList[triArrayElement].Add(returnCount + 4);
                    triList[triArrayElement].Add(sourceTris[3][sourceBank]);
                    triList[triArrayElement].Add(sourceTris[2][sourceBank]);

                    // Unlike the hardEdge corner, only one triangle, from rows 5 and 4 onto the
                    // first row-4 copy, closes the far side. sourceTris needs six rows with two
                    // columns each.
                    triList[triArrayElement].Add(sourceTris[5][sourceBank]);
                    triList[triArrayElement].Add(sourceTris[4][sourceBank]);
                    triList[triArrayElement].Add(returnCount + 8);

                    // The end face is two quads, as in the hardEdge corner. The outer one spans
                    // the row-0 copy, the lowered copy, the second row-4 copy and the first row-1
                    // copy. The inner one spans the second row-1 copy, rows 2 and 3, and the first
                    // row-4 copy.
                    triList[triArrayElement].Add(returnCount + 1);
                    triList[triArrayElement].Add(returnCount + 13);
                    triList[triArrayElement].Add(returnCount + 11);

                    triList[triArrayElement].Add(returnCount + 1);
                    triList[triArrayElement].Add(returnCount + 11);
                    triList[triArrayElement].Add(returnCount + 3);

                    triList[triArrayElement].Add(returnCount + 6);
                    triList[triArrayElement].Add(returnCount + 4);
                    triList[triArrayElement].Add(returnCount + 9);

                    triList[triArrayElement].Add(returnCount + 6);
                    triList[triArrayElement].Add(returnCount + 9);
                    triList[triArrayElement].Add(returnCount + 7);
                }
                else
                {
                    triList[triArrayElement].Add(sourceTris[0][sourceBank]);
                    triList[triArrayElement].Add(sourceTris[1][sourceBank]);
                    triList[triArrayElement].Add(returnCount);

                    triList[triArrayElement].Add(sourceTris[1][sourceBank]);
                    triList[triArrayElement].Add(returnCount + 2);
                    triList[triArrayElement].Add(returnCount);

                    triList[triArrayElement].Add(returnCount + 4);
                    triList[triArrayElement].Add(sourceTris[2][sourceBank]);
                    triList[triArrayElement].Add(sourceTris[3][sourceBank]);

                    triList[triArrayElement].Add(sourceTris[5][sourceBank]);
                    triList[triArrayElement].Add(returnCount + 8);
                    triList[triArrayElement].Add(sourceTris[4][sourceBank]);

                    triList[triArrayElement].Add(returnCount + 1);
                    triList[triArrayElement].Add(returnCount + 11);
                    triList[triArrayElement].Add(returnCount + 13);

                    triList[triArrayElement].Add(returnCount + 1);
                    triList[triArrayElement].Add(returnCount + 3);
                    triList[triArrayElement].Add(returnCount + 11);

                    triList[triArrayElement].Add(returnCount + 6);
                    triList[triArrayElement].Add(returnCount + 9);
                    triList[triArrayElement].Add(returnCount + 4);

                    triList[triArrayElement].Add(returnCount + 6);
                    triList[triArrayElement].Add(returnCount + 7);
                    triList[triArrayElement].Add(returnCount + 9);
                }
            }
        }

        /// <summary>
        /// Bevelled corner that closes the far side with single points. Rows 0 and 1 are pushed
        /// curbDepth, row 2 curbDepth - beveledDepth, and rows 3, 4 and 5 add their first point.
        /// Row 5 also gets a bevel point, a full push-out at beveledHeight and a zero-height copy,
        /// twelve vertices in all. Only rows 0 to 3 get side strips.
        /// </summary>
        public static void ODOCOODCOC(ERCrossings scr, QDOQDSQOOQDDD corner, List<List<Vector3>> sourceVecs,
            List<List<Vector2>> sourceUVs, List<List<int>> sourceTris, ref List<Vector3> vecs, ref List<Vector2> uvs,
            ref List<List<int>> triList, int triArrayElement, int leftrightroad, bool hardEdge)
        {
            float uvRatio = 2.5f;
            float uvStart;
            List<Vector3> newVecs = new List<Vector3>();
            List<Vector2> newUVs = new List<Vector2>();
            Vector3 v1, vectDir;
            float uvs1;

            vectDir = (sourceVecs[0][0] - sourceVecs[0][1]).normalized;
            v1 = sourceVecs[0][0] + vectDir * corner.curbDepth;
            newVecs.Add(v1);
            newVecs.Add(v1);
            uvs1 = MoveUVByDistance(sourceVecs[0][0], v1, uvRatio, sourceUVs[0][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));

            vectDir = (sourceVecs[1][0] - sourceVecs[1][1]).normalized;
            v1 = sourceVecs[1][0] + vectDir * corner.curbDepth;
            newVecs.Add(v1);
            newVecs.Add(v1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvs1));
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvs1));

            vectDir = (sourceVecs[2][0] - sourceVecs[2][1]).normalized;
            v1 = sourceVecs[2][0] + vectDir * (corner.curbDepth - corner.beveledDepth);
            newVecs.Add(v1);
            newVecs.Add(v1);
            uvStart = MoveUVByDistance(sourceVecs[2][0], v1, uvRatio, sourceUVs[2][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));
            uvStart = uvs1 - corner.beveledDepth / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

            // The three unchanged points of rows 3, 4 and 5 share column 3. Their V steps down
            // curbDepth, sidewalkWidth1 - curbDepth and sidewalkWidth1 below uvs1.
            newVecs.Add(sourceVecs[3][0]);
            uvStart = uvs1 - corner.curbDepth / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[3], uvStart));

            newVecs.Add(sourceVecs[4][0]);
            uvStart = uvs1 - (corner.sidewalkWidth1 - corner.curbDepth) / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[3], uvStart));

            newVecs.Add(sourceVecs[5][0]);
            uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[3], uvStart));

            vectDir = (sourceVecs[5][0] - sourceVecs[5][1]).normalized;
            v1 = sourceVecs[5][0] + vectDir * (corner.curbDepth - corner.beveledDepth);
            newVecs.Add(v1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

            // The full row-5 push-out has its height set outright, first to beveledHeight and then
            // to 0, rather than offset from row 5. Each Add stores a copy, so the earlier point
            // keeps beveledHeight.
            vectDir = (sourceVecs[5][0] - sourceVecs[5][1]).normalized;
            v1 = sourceVecs[5][0] + vectDir * corner.curbDepth;
            v1.y = corner.beveledHeight;
            newVecs.Add(v1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));
            v1.y = 0;
            newVecs.Add(v1);
            uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvStart));

            // Offsets: i to i+5 hold the pairs of rows 0, 1 and 2, i+6 to i+8 hold rows 3, 4 and
            // 5, i+9 the row-5 bevel point, i+10 the beveledHeight point and i+11 the zero-height
            // point.
            var i = vecs.Count;
            vecs.AddRange(newVecs);
            uvs.AddRange(newUVs);

            if (leftrightroad == 0)
            {
                triList[triArrayElement].Add(sourceTris[0][0]);
                triList[triArrayElement].Add(i);
                triList[triArrayElement].Add(sourceTris[1][0]);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i);
                triList[triArrayElement].Add(i + 2);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(i + 4);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i + 4);
                triList[triArrayElement].Add(sourceTris[2][0]);

                triList[triArrayElement].Add(sourceTris[2][0]);
                triList[triArrayElement].Add(i + 4);
                triList[triArrayElement].Add(sourceTris[3][0]);

                // End face: seven triangles tile the nine-point outline. It runs row-0 copy,
                // zero-height point, beveledHeight point, row-5 bevel point, row 5, row 4, row 3,
                // row-2 copy, row-1 copy.
                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 11);
                triList[triArrayElement].Add(i + 10);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 10);
                triList[triArrayElement].Add(i + 3);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 10);
                triList[triArrayElement].Add(i + 9);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 9);
                triList[triArrayElement].Add(i + 5);

                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 9);
                triList[triArrayElement].Add(i + 7);

                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 7);
                triList[triArrayElement].Add(i + 6);

                triList[triArrayElement].Add(i + 7);
                triList[triArrayElement].Add(i + 9);
                triList[triArrayElement].Add(i + 8);
            }
            else
            {
                triList[triArrayElement].Add(sourceTris[0][0]);
                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(i);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i + 4);
                triList[triArrayElement].Add(i + 2);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(sourceTris[2][0]);
                triList[triArrayElement].Add(i + 4);

                triList[triArrayElement].Add(sourceTris[2][0]);
                triList[triArrayElement].Add(sourceTris[3][0]);
                triList[triArrayElement].Add(i + 4);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 10);
                triList[triArrayElement].Add(i + 11);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 10);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 9);
                triList[triArrayElement].Add(i + 10);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 9);

                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 7);
                triList[triArrayElement].Add(i + 9);

                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 6);
                triList[triArrayElement].Add(i + 7);

                triList[triArrayElement].Add(i + 7);
                triList[triArrayElement].Add(i + 8);
                triList[triArrayElement].Add(i + 9);
            }

            if (scr != null)
                scr.debugVecs.AddRange(newVecs);
        }

        /// <summary>
        /// Bevelled corner ending in a square step. Row 0 is pushed curbDepth and row 1 curbDepth -
        /// beveledDepth, rows 2 and 3 add their first point, and row 4 gets a full push-out at
        /// beveledHeight, its zero-height copy and its own first point, nine vertices in all.
        /// </summary>
        public static void ODQCQQOCDO(ERCrossings scr, QDOQDSQOOQDDD corner, List<List<Vector3>> sourceVecs,
            List<List<Vector2>> sourceUVs, List<List<int>> sourceTris, ref List<Vector3> vecs, ref List<Vector2> uvs,
            ref List<List<int>> triList, int triArrayElement, int leftrightroad, bool hardEdge)
        {
            float uvRatio = 2.5f;
            float uvStart;
            List<Vector3> newVecs = new List<Vector3>();
            List<Vector2> newUVs = new List<Vector2>();
            Vector3 v1, vectDir;
            float uvs1;

            vectDir = (sourceVecs[0][0] - sourceVecs[0][1]).normalized;
            v1 = sourceVecs[0][0] + vectDir * corner.curbDepth;
            newVecs.Add(v1);
            newVecs.Add(v1);
            uvs1 = MoveUVByDistance(sourceVecs[0][0], v1, uvRatio, sourceUVs[0][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));

            vectDir = (sourceVecs[1][0] - sourceVecs[1][1]).normalized;
            v1 = sourceVecs[1][0] + vectDir * (corner.curbDepth - corner.beveledDepth);
            newVecs.Add(v1);
            newVecs.Add(v1);
            uvStart = MoveUVByDistance(sourceVecs[1][0], v1, uvRatio, sourceUVs[1][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));
            uvStart = uvs1 - corner.beveledDepth / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));

            newVecs.Add(sourceVecs[2][0]);
            uvStart = uvs1 - corner.curbDepth / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

            v1 = sourceVecs[3][0] + vectDir * corner.curbDepth;
            newVecs.Add(sourceVecs[3][0]);
            uvStart = uvs1 - (corner.sidewalkWidth1 - corner.curbDepth) / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

            vectDir = (sourceVecs[4][0] - sourceVecs[4][1]).normalized;
            v1 = sourceVecs[4][0] + vectDir * corner.curbDepth;
            // The height is set outright to beveledHeight, not offset from row 4's height. The
            // next point is the same position at height 0.
            v1.y = corner.beveledHeight;
            newVecs.Add(v1);
            uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));
            vectDir = (sourceVecs[4][0] - sourceVecs[4][1]).normalized;
            v1 = sourceVecs[4][0] + vectDir * corner.curbDepth;
            v1.y = 0;
            newVecs.Add(v1);
            uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvStart));

            // Row 4's own first point is added last, at i+8, and only the final end-face triangle
            // uses it.
            v1 = sourceVecs[4][0];
            newVecs.Add(v1);
            uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

            if (scr != null)
                scr.debugVecs.AddRange(newVecs);

            var i = vecs.Count;
            vecs.AddRange(newVecs);
            uvs.AddRange(newUVs);

            if (leftrightroad == 0)
            {
                triList[triArrayElement].Add(sourceTris[0][0]);
                triList[triArrayElement].Add(i);
                triList[triArrayElement].Add(sourceTris[1][0]);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i);
                triList[triArrayElement].Add(i + 2);

                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(sourceTris[2][0]);
                triList[triArrayElement].Add(sourceTris[1][0]);

                // End face: five triangles tile the seven-point outline of the row-0 copy, the
                // zero-height point, the beveledHeight point, row 4, row 3, row 2 and the row-1
                // copy.
                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 7);
                triList[triArrayElement].Add(i + 6);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 6);
                triList[triArrayElement].Add(i + 3);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 6);
                triList[triArrayElement].Add(i + 5);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 4);

                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 6);
                triList[triArrayElement].Add(i + 8);
            }
            else
            {
                triList[triArrayElement].Add(sourceTris[0][0]);
                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(i);

                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(sourceTris[2][0]);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 6);
                triList[triArrayElement].Add(i + 7);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 6);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 6);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 4);
                triList[triArrayElement].Add(i + 5);

                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 8);
                triList[triArrayElement].Add(i + 6);
            }
        }

        /// <summary>
        /// Builds the same nine-vertex layout and the same triangles as ODQCQQOCDO. The one
        /// difference is the first row-4 point: here it is pushed only curbDepth - beveledDepth and
        /// keeps the row's own height, instead of a full push-out set to beveledHeight.
        /// </summary>
        public static void OOOOCODOOC(ERCrossings scr, QDOQDSQOOQDDD corner, List<List<Vector3>> sourceVecs,
            List<List<Vector2>> sourceUVs, List<List<int>> sourceTris, ref List<Vector3> vecs, ref List<Vector2> uvs,
            ref List<List<int>> triList, int triArrayElement, int leftrightroad, bool hardEdge)
        {
            float uvRatio = 2.5f;
            float uvStart;
            List<Vector3> newVecs = new List<Vector3>();
            List<Vector2> newUVs = new List<Vector2>();
            Vector3 v1, vectDir;
            float uvs1;

            vectDir = (sourceVecs[0][0] - sourceVecs[0][1]).normalized;
            v1 = sourceVecs[0][0] + vectDir * corner.curbDepth;
            newVecs.Add(v1);
            newVecs.Add(v1);
            uvs1 = MoveUVByDistance(sourceVecs[0][0], v1, uvRatio, sourceUVs[0][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));

            vectDir = (sourceVecs[1][0] - sourceVecs[1][1]).normalized;
            v1 = sourceVecs[1][0] + vectDir * (corner.curbDepth - corner.beveledDepth);
            newVecs.Add(v1);
            newVecs.Add(v1);
            uvStart = MoveUVByDistance(sourceVecs[1][0], v1, uvRatio, sourceUVs[1][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));
            uvStart = uvs1 - corner.beveledDepth / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));

            newVecs.Add(sourceVecs[2][0]);
            uvStart = uvs1 - corner.curbDepth / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

            v1 = sourceVecs[3][0] + vectDir * corner.curbDepth;
            newVecs.Add(sourceVecs[3][0]);
            uvStart = uvs1 - (corner.sidewalkWidth1 - corner.curbDepth) / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

            vectDir = (sourceVecs[4][0] - sourceVecs[4][1]).normalized;
            // The bevel point keeps row 4's height. The zero-height point after it is pushed the
            // full curbDepth, so the step between the two is not vertical.
            v1 = sourceVecs[4][0] + vectDir * (corner.curbDepth - corner.beveledDepth);
            newVecs.Add(v1);
            uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));
            vectDir = (sourceVecs[4][0] - sourceVecs[4][1]).normalized;
            v1 = sourceVecs[4][0] + vectDir * corner.curbDepth;
            v1.y = 0;
            newVecs.Add(v1);
            uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvStart));

            v1 = sourceVecs[4][0];
            newVecs.Add(v1);
            uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[2], uvStart));

            if (scr != null)
                scr.debugVecs.AddRange(newVecs);

            var i = vecs.Count;
            vecs.AddRange(newVecs);
            uvs.AddRange(newUVs);

            if (leftrightroad == 0)
            {
                triList[triArrayElement].Add(sourceTris[0][0]);
                triList[triArrayElement].Add(i);
                triList[triArrayElement].Add(sourceTris[1][0]);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i);
                triList[triArrayElement].Add(i + 2);

                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(sourceTris[2][0]);
                triList[triArrayElement].Add(sourceTris[1][0]);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 7);
                triList[triArrayElement].Add(i + 6);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 6);
                triList[triArrayElement].Add(i + 3);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 6);
                triList[triArrayElement].Add(i + 5);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 4);

                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 6);
                triList[triArrayElement].Add(i + 8);
            }
            else
            {
                triList[triArrayElement].Add(sourceTris[0][0]);
                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i);

                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(i);

                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(sourceTris[2][0]);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 6);
                triList[triArrayElement].Add(i + 7);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 6);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 6);

                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 4);
                triList[triArrayElement].Add(i + 5);

                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 8);
                triList[triArrayElement].Add(i + 6);
            }
        }

        /// <summary>
        /// Short end piece built from single points. It adds the row-0 push-out pair, one point
        /// sidewalkWidth1 toward the flattened last row, and the first points of rows 1, 2 and 3,
        /// six vertices in all. Only rows 0 and 1 are joined by a side triangle; the rest is end
        /// face.
        /// </summary>
        public static void ODQDODDQCQ(ERCrossings scr, QDOQDSQOOQDDD corner, List<List<Vector3>> sourceVecs,
            List<List<Vector2>> sourceUVs, List<List<int>> sourceTris, ref List<Vector3> vecs, ref List<Vector2> uvs,
            ref List<List<int>> triList, int triArrayElement, int leftrightroad, bool hardEdge)
        {
            float uvRatio = 2.5f;
            float uvStart;
            List<Vector3> newVecs = new List<Vector3>();
            List<Vector2> newUVs = new List<Vector2>();
            Vector3 v1, v2, v3, vectDir;
            float uvs1;

            vectDir = (sourceVecs[0][0] - sourceVecs[0][1]).normalized;
            v1 = sourceVecs[0][0] + vectDir * corner.curbDepth;
            newVecs.Add(v1);
            newVecs.Add(v1);
            uvs1 = MoveUVByDistance(sourceVecs[0][0], v1, uvRatio, sourceUVs[0][0].y, -1);
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvs1));

            v3 = sourceVecs[sourceVecs.Count - 1][0];
            v3.y = 0;
            vectDir = (v3 - sourceVecs[0][0]).normalized;
            v2 = v1 + vectDir * corner.sidewalkWidth1;
            newVecs.Add(v2);
            uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[0], uvStart));

            newVecs.Add(sourceVecs[1][0]);
            uvStart = uvs1 - corner.curbDepth / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));

            newVecs.Add(sourceVecs[2][0]);
            uvStart = uvs1 - (corner.sidewalkWidth1 - corner.curbDepth) / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));

            newVecs.Add(sourceVecs[3][0]);
            uvStart = uvs1 - corner.sidewalkWidth1 / uvRatio;
            newUVs.Add(new Vector2(corner.sidewalkUVs[1], uvStart));

            if (scr != null)
                scr.debugVecs.AddRange(newVecs);

            var i = vecs.Count;
            vecs.AddRange(newVecs);
            uvs.AddRange(newUVs);

            if (leftrightroad == 0)
            {
                triList[triArrayElement].Add(sourceTris[0][0]);
                triList[triArrayElement].Add(i);
                triList[triArrayElement].Add(sourceTris[1][0]);

                // End face: three triangles tile the five-point outline of the row-0 copy, the
                // width point, row 3, row 2 and row 1.
                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(i + 4);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 4);
                triList[triArrayElement].Add(i + 3);

                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(i + 5);
                triList[triArrayElement].Add(i + 4);
            }
            else
            {
                triList[triArrayElement].Add(sourceTris[0][0]);
                triList[triArrayElement].Add(sourceTris[1][0]);
                triList[triArrayElement].Add(i);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 4);
                triList[triArrayElement].Add(i + 2);

                triList[triArrayElement].Add(i + 1);
                triList[triArrayElement].Add(i + 3);
                triList[triArrayElement].Add(i + 4);

                triList[triArrayElement].Add(i + 2);
                triList[triArrayElement].Add(i + 4);
                triList[triArrayElement].Add(i + 5);
            }
        }

        /// <summary>
        /// Shifts a V coordinate by the straight-line distance between two points divided by
        /// uvRatio, with the sign set by dir, since the distance is never negative. From a start of
        /// 3, points 0.5 apart with ratio 2.5 give 2.8 for dir -1 and 3.2 for dir 1. A uvRatio of 0
        /// gives infinity, or NaN for coincident points.
        /// </summary>
        public static float MoveUVByDistance(Vector3 v1, Vector3 v2, float uvRatio, float startUV, float dir)
        {
            float dis = Vector3.Distance(v1, v2);
            return startUV + dir * (dis / uvRatio);
        }
    }
}
