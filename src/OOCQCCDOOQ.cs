/*
 * Builds the flat surface mesh of a crossing prefab. CreateIndentVecs walks the closed contour in
 * scr.surfaceVecs and fills three parallel lists: inset points, their base points and ring flags.
 * It uses MergeCloseCorner at each left connection end and RemoveIndentVecsBehind at each right
 * end. ODCDQQDDCO triangulates the inset points, keeps the triangles inside the inset outline,
 * then adds an outer ring offset by minSurrounding and stitches it to the inset points with quads.
 * It writes ring indices and positions into each crossing element and loads the result into the
 * mesh and collider of a child "surface" object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace EasyRoads3Dv3{
	[ExecuteInEditMode]
	[AddComponentMenu("")]

	public class OOCQCCDOOQ : MonoBehaviour {

		/// <summary>
		/// Rebuilds scr's surface mesh in place; scr.crossingElements must already hold an entry
		/// for each index that scr.surfaceConnectionInt maps connection points to, since
		/// CreateIndentVecs writes into them. Vertex layout with n inset points: inset points at
		/// 0..n-1, then one ring point per inset point at n..2n-1.
		/// </summary>
		public static void ODCDQQDDCO(ERCrossingPrefabs scr, ERModularBase baseScript){
			
			List<Vector2> indentPolygon =  new List<Vector2> ();
			List<Vector3> surfaceMeshVecs =  new List<Vector3> ();
			List<Vector3> baseVecs =  new List<Vector3> ();
			List<Vector3> indentVecs =  new List<Vector3> ();
			List<bool> doSurroundingTriangle =  new List<bool> ();
			int surfaceBlockCount = 0;
			List<Point> pointList = new List<Point> ();
			
			// The three lists come back the same length, so index r in indentVecs, baseVecs and
			// doSurroundingTriangle describes the same point; the ring loop below reads
			// baseVecs[l] on that basis.
			CreateIndentVecs (ref indentVecs, ref baseVecs, ref doSurroundingTriangle, scr.surfaceVecs, scr.surfaceVecType, baseScript.minIndent, baseScript.minSurrounding, scr);

			scr.indentVecs = new List<Vector3>(indentVecs);

			for (int r = 0; r < indentVecs.Count; r++) {
				Vector3 indentVec = indentVecs [r];

				surfaceMeshVecs.Add (indentVec);
				
				pointList.Add (new Point (indentVec.x, indentVec.z, 0f));	
				indentPolygon.Add (new Vector2 (indentVec.x, indentVec.z));

			}
			
			List<Triangle> trilist = delaunay.Triangulate (pointList);
			
			//check each triangle if it lays in countour
			List<int> tris = new List<int> ();
			List<int> surfaceTris = new List<int> ();
			
			for (int t = 0; t < trilist.Count; t++) {
				// Each triangle vertex is turned back into a Vector3 and looked up in
				// surfaceMeshVecs to get its mesh index; adding Vertex1, Vertex3, Vertex2 reverses
				// the order the triangulation gives.
				tris.Add (delaunay.FindVertice (new Vector3 (trilist [t].Vertex1.x, trilist [t].Vertex1.z, trilist [t].Vertex1.y), surfaceMeshVecs));
				tris.Add (delaunay.FindVertice (new Vector3 (trilist [t].Vertex3.x, trilist [t].Vertex3.z, trilist [t].Vertex3.y), surfaceMeshVecs));
				tris.Add (delaunay.FindVertice (new Vector3 (trilist [t].Vertex2.x, trilist [t].Vertex2.z, trilist [t].Vertex2.y), surfaceMeshVecs));
			}
			
			Vector3 mid;
			for (int f = 0; f < tris.Count; f += 3) {
				// Only triangles whose centroid passes ERRoundaboutMesh.PointInPolygon against the
				// inset outline in XZ are kept, so triangles spanning gaps outside the outline are
				// dropped.
				mid = (surfaceMeshVecs [tris [f]] + surfaceMeshVecs [tris [f + 1]] + surfaceMeshVecs [tris [f + 2]]) / 3;		
				if (ERRoundaboutMesh.PointInPolygon (indentPolygon.Count, indentPolygon, mid.x, mid.z)) {
					surfaceTris.Add (tris [f]);
					surfaceTris.Add (tris [f + 1]);
					surfaceTris.Add (tris [f + 2]);
				}
			}
			
			//end delaunay
			
			scr.surfaceSurroundingInts.Clear ();
			//calculate the surrounding points
			surfaceBlockCount = surfaceMeshVecs.Count;
			for (int l = 0; l < surfaceBlockCount; l++) {
				
				// The ring point continues the line from the base point through the inset point by
				// minSurrounding. Example: base (0,0,0), inset (0,0,2), minSurrounding 1 gives
				// (0,0,3).
				Vector3 tmpDir = (surfaceMeshVecs [l] - baseVecs[l]).normalized;
				surfaceMeshVecs.Add (surfaceMeshVecs [l] + tmpDir * baseScript.minSurrounding);
				scr.surfaceSurroundingInts. Add(surfaceBlockCount + l);
				
				
				// The quad for l joins l, l+1 and ring points n+l and n+l+1; ring point n+l+1 is
				// only appended in the next pass, which works because the indices are read only
				// when the mesh is built. A false flag leaves that quad out.
				if (doSurroundingTriangle [l] && l < surfaceBlockCount - 1) {
					surfaceTris.Add (l);
					surfaceTris.Add (l + surfaceBlockCount);
					surfaceTris.Add (l + 1);
					
					surfaceTris.Add (l + surfaceBlockCount);
					surfaceTris.Add (l + surfaceBlockCount + 1);
					surfaceTris.Add (l + 1);			

				} else if (l == surfaceBlockCount - 1) {

					// The last inset point closes the loop back to 0 and ring point n, whatever
					// its flag says.
					surfaceTris.Add (l);
					surfaceTris.Add (l + surfaceBlockCount);
					surfaceTris.Add (0);
					surfaceTris.Add (l + surfaceBlockCount);
		
					surfaceTris.Add (surfaceBlockCount);
					surfaceTris.Add (0);

				}
			}
			
			int indentInt;
			for (int c = 0; c < scr.crossingElements.Count; c++) {
				indentInt = scr.crossingElements[c].leftIndent;
				// Ring index is inset index plus n: leftIndent 2 with n 10 gives leftSurrounding
				// 12 and the position stored at surfaceMeshVecs[12].
				scr.crossingElements[c].leftSurrounding = indentInt + surfaceBlockCount;
				scr.crossingElements[c].leftSurroundingV3 = surfaceMeshVecs[indentInt + surfaceBlockCount];
				indentInt = scr.crossingElements[c].rightIndent;
				scr.crossingElements[c].rightSurrounding = indentInt + surfaceBlockCount;
				scr.crossingElements[c].rightSurroundingV3 = surfaceMeshVecs[indentInt + surfaceBlockCount];
			}
			
			// A lost reference is restored from a child named "surface" if there is one; otherwise
			// a new child is created aligned with and parented to scr.
			if (scr.surfaceObject == null) {
				if (scr.transform.Find ("surface")) {
					scr.surfaceObject = scr.transform.Find ("surface").gameObject;
				} else {
					scr.surfaceObject = new GameObject ("surface");
					scr.surfaceObject.transform.position = scr.transform.position;
					scr.surfaceObject.transform.rotation = scr.transform.rotation;
					scr.surfaceObject.transform.parent = scr.transform;
					scr.surfaceObject.layer = 31;
					scr.surfaceObject.AddComponent<ERSurfaceScript> ();
				}
			}
			
			if (scr.surfaceObject.GetComponent<MeshFilter> () == null) {
				scr.surfaceObject.AddComponent<MeshFilter> ();
			}
			
			if (scr.surfaceObject.GetComponent<MeshRenderer> () == null) {
				scr.surfaceObject.AddComponent<MeshRenderer> ();
				// The material is set only when the renderer is newly added, so a material
				// assigned later survives rebuilds.
				scr.surfaceObject.GetComponent<MeshRenderer> ().sharedMaterial = Resources.Load ("Materials/surfaceMaterial") as Material;
			}
			
			if (scr.surfaceObject.GetComponent<MeshCollider> () == null) {
				scr.surfaceObject.AddComponent<MeshCollider> ();
			}
			
			Mesh surfaceMesh;
			// An existing mesh is refilled rather than replaced, so everything referencing the
			// filter's mesh keeps the same object.
			if (scr.surfaceObject.GetComponent<MeshFilter> ().sharedMesh != null) {
				surfaceMesh = scr.surfaceObject.GetComponent<MeshFilter> ().sharedMesh;
			} else {
				surfaceMesh = new Mesh ();
				surfaceMesh.name = "surface";
				scr.surfaceObject.GetComponent<MeshFilter> ().sharedMesh = surfaceMesh;
			}
			
			scr.surfaceObject.layer = 31;
			
			// Clearing first drops the old triangles, so assigning fewer vertices than before does
			// not clash with indices that no longer fit.
			surfaceMesh.Clear ();
			surfaceMesh.vertices = surfaceMeshVecs.ToArray ();
			// uv and tangents are zero-filled arrays sized to the vertex count.
			surfaceMesh.uv = new Vector2[surfaceMeshVecs.Count];
			surfaceMesh.tangents = new Vector4[surfaceMeshVecs.Count];
			surfaceMesh.triangles = surfaceTris.ToArray ();
			
			surfaceMesh.RecalculateNormals ();
			surfaceMesh.RecalculateBounds ();
			// Setting sharedMesh to null and back makes the collider take up the changed geometry.
			scr.surfaceObject.GetComponent<MeshCollider> ().sharedMesh = null;
			scr.surfaceObject.GetComponent<MeshCollider> ().sharedMesh = surfaceMesh;
			scr.surfaceMeshVecs = surfaceMeshVecs.ToArray ();

		}
		
		/// <summary>
		/// Walks vecs as a closed loop, where index 0 follows the last, and appends to the three
		/// ref lists in step. Type 1 and type 2 points always add an inset point; other points add
		/// one only if they pass the distance and OQCDCCOQQQ checks. Needs at least two points,
		/// since index 0 reads vecs[1].
		/// </summary>
		public static void CreateIndentVecs (ref List<Vector3> indentVecs, ref List<Vector3> baseVecs, ref List<bool> doSurroundingTriangle, List<Vector3> vecs, List<int> surfaceVecType, float indent, float surrounding, ERCrossingPrefabs scr) {

			//create surface
			
			Vector3 rightIndentDir;
			Vector3 rightIndentVec4Surface = new Vector3();
			Vector3 rightVec = new Vector3();
			Vector3 leftIndentVec = new Vector3();
			Vector3 leftIndentVec4Surface;
			Vector3 leftVec = new Vector3();
			Vector3 leftIndentDir=new Vector3(1,0,0);
			
			bool createIndentPoint = true;
			bool addPoint = true;
			bool doSurrounding = true;
			int currConnectionInt = 0;
			
			Vector3 lastVec = new Vector3 ();
			Vector3 lastVec4surface = new Vector3 ();
			Vector3 lastMarkerPoint = new Vector3 ();

			for (int i=0; i<vecs.Count; i++) {
				doSurrounding=true;

				// The default direction at each point runs from its previous to its next
				// neighbour, wrapping at both ends.
				if (i == 0) {
					leftIndentDir=(vecs[1]-vecs[vecs.Count-1]).normalized;
				} else if (i == vecs.Count-1) {
					leftIndentDir=(vecs[0]-vecs[vecs.Count-2]).normalized;
				} else {
					leftIndentDir=(vecs[i+1]-vecs[i-1]).normalized;
				}

				if (surfaceVecType [i] == 1) {
					if(i>0) {
		                leftIndentDir=(vecs[i]-vecs[i-1]).normalized;
					} else {
		                leftIndentDir=(vecs[i]-vecs[vecs.Count-1]).normalized;
					}
					leftVec=vecs[i];
	                leftIndentVec=leftVec+leftIndentDir*indent;
	                leftIndentVec4Surface=leftVec+leftIndentDir*(indent+surrounding);
	
	                // currConnectionInt keeps i before MergeCloseCorner may advance it, so the
	                // crossing element is looked up for this point. leftIndent takes
	                // indentVecs.Count, the index this point gets when appended below.
	                currConnectionInt=i;
	                // MergeCloseCorner writes the next type 2 point and its inset into lastVec and
	                // lastVec4surface for the type 2 branch, and may move leftIndentVec and
	                // leftVec onto a shared point.
	                addPoint= MergeCloseCorner(ref lastVec4surface, ref lastVec, ref leftIndentVec, ref leftVec, ref i, vecs, surfaceVecType, indent, leftIndentDir, leftIndentVec4Surface);
					rightIndentDir=leftIndentDir;
					rightIndentVec4Surface=leftIndentVec;
	                scr.crossingElements[scr.surfaceConnectionInt[currConnectionInt]].leftIndentV3=rightIndentVec4Surface;
	                scr.crossingElements[scr.surfaceConnectionInt[currConnectionInt]].leftIndent=indentVecs.Count;
	                scr.crossingElements[scr.surfaceConnectionInt[currConnectionInt]].leftSurroundingV3=rightIndentVec4Surface;
	                scr.crossingElements[scr.surfaceConnectionInt[currConnectionInt]].leftSurrounding=indentVecs.Count;
					rightVec=leftVec;
					
					// A false result means the corner was merged; doSurrounding false leaves out
					// the ring quad from this point.
					if(!addPoint)
						doSurrounding = false;
					
				} else if (surfaceVecType [i] == 2) {
					// The right direction points away from the following point, mirroring the type
					// 1 direction, which points away from the preceding one.
					if(i<vecs.Count-1) {
		                rightIndentDir=(vecs[i]-vecs[i+1]).normalized;
					} else {
		                rightIndentDir=(vecs[i]-vecs[0]).normalized;
					}
						
					// Zero means MergeCloseCorner did not supply a right point, so one is derived from
					// this point.
					if (lastVec4surface == Vector3.zero) {
						lastVec = vecs [i];
						lastVec4surface = lastVec + rightIndentDir * indent;
					}
					
	                rightVec=lastVec;
	                rightIndentVec4Surface=lastVec4surface;
					// Inset points passed by the new right point are dropped before it is
					// appended, so indentVecs.Count recorded below is the index it lands at.
					RemoveIndentVecsBehind(ref indentVecs, ref baseVecs, ref doSurroundingTriangle, rightIndentVec4Surface,rightVec);

					try {
		                scr.crossingElements[scr.surfaceConnectionInt[i]].rightIndentV3=rightIndentVec4Surface;
		                scr.crossingElements[scr.surfaceConnectionInt[i]].rightIndent=indentVecs.Count;
		                scr.crossingElements[scr.surfaceConnectionInt[i]].rightSurroundingV3=rightIndentVec4Surface;
		                scr.crossingElements[scr.surfaceConnectionInt[i]].rightSurrounding=indentVecs.Count;
					} catch {
						Debug.Log(i + " " + scr.surfaceConnectionInt[i] + " " + scr.crossingElements.Count);
					}

					// No ring quad starts at a right end.
					doSurrounding=false;
				} else {

					//do not create points that are closer than 1 unit to another
					if(Vector3.Distance(lastMarkerPoint, vecs[i])<1){
						createIndentPoint=false;
					}
					
					if(createIndentPoint) { 
						// Rotates leftIndentDir a quarter turn in the XZ plane, (1,0,0) giving
						// (0,0,1), so the inset lies beside the contour, indent units away.
						rightIndentDir=new Vector3(-leftIndentDir.z,0,leftIndentDir.x);
						rightIndentVec4Surface=vecs[i]+rightIndentDir*indent;
						rightVec=vecs[i];
						
						//check if new point is still in contour
						try {
							if(indentVecs.Count>0) {
								// The previous inset point, its base point and the candidate go to
								// OQDDODQQCQ.OQCDCCOQQQ; a false result drops the candidate.
								if(!OQDDODQQCQ.OQCDCCOQQQ(indentVecs[indentVecs.Count-1],baseVecs[indentVecs.Count-1],rightIndentVec4Surface)){
									createIndentPoint=false;
								}
							}
						} catch {
							Debug.Log(baseVecs.Count + " " + (indentVecs.Count-1));
						}
					}
				}
				
				if(createIndentPoint) {
					indentVecs.Add(rightIndentVec4Surface);
					baseVecs.Add(rightVec);
					doSurroundingTriangle.Add(doSurrounding);
					lastMarkerPoint = vecs[i];	
				}
				// Reset for the next point; only the plain-point branch can clear it.
				createIndentPoint=true;
			}
		}

		/// <summary>
		/// Finds the first type 2 point from startInt on, else from 0, and writes it and its inset
		/// through the rightVec and rightIndentVec refs. Returns false only when the crossing point
		/// lies closer than indent to leftVec; both inset points are then moved to one shared point
		/// and startInt is advanced.
		/// </summary>
		public static bool MergeCloseCorner (ref Vector3 rightIndentVec, ref Vector3 rightVec, ref Vector3 leftIndentVec, ref Vector3 leftVec, ref int startInt, List<Vector3> vecs, List<int> surfaceVecType, float indent, Vector3 leftIndentDir, Vector3 checkVec) {

			Vector3 rightNextVec=Vector3.zero;
			int rightInt = 0;
			
			for(int i=startInt;i<vecs.Count;i++) {
				if(surfaceVecType[i]==2) {
					rightVec=vecs[i];
					if(i<vecs.Count-1) {
						rightNextVec=vecs[i+1];
					}else {
						rightNextVec=vecs[0];
					}
					rightInt=i;
					break;
				}
			}
			
			//fallBack if there is not a 2nd rightvech found
			if(startInt>0 && rightInt==0) {
				for(int i=0;i<startInt;i++) {
					if(surfaceVecType[i]==2) {
						rightVec=vecs[i];
						if(i<vecs.Count-1) {
							rightNextVec=vecs[i+1];
						}else {
							rightNextVec=vecs[0];
						}
						rightInt=i;
						break;
					}
				}
			}
			
			Vector3 rightIndentDir=(rightVec-rightNextVec).normalized;
			rightIndentVec=rightVec+rightIndentDir*indent;
			
			// A zero cross product means the two directions are parallel or opposite, and no
			// crossing point is computed.
			if(leftIndentDir.x*rightIndentDir.z != leftIndentDir.z*rightIndentDir.x) {
			
				//just do it if the new right vector is not in contour
				if(OQDDODQQCQ.OQCDCCOQQQ(rightIndentVec,rightVec,checkVec)){
					//get cross point of the two lines
					Vector3 cp=OQDDODQQCQ.OQCCQCQQCQ(rightVec, rightIndentVec, leftVec, leftIndentVec);
	                // dist is measured from the left source point, read here before leftVec is
	                // overwritten below.
	                float dist=Vector3.Distance(cp,leftVec);
					
					//just use one vector before and after the vector of the outer circle
					leftVec=rightVec=cp;
					
			        //if new line is not as long as interval move cp points
	                if(dist < indent) {
	                    // newdir is the halfway blend of the two directions, not normalized, and
	                    // rad divides the missing length by the sine of its angle to the left
	                    // perpendicular. Example: indent 3, dist 1, angle 30 degrees gives rad = 2
	                    // / 0.5 = 4.
	                    Vector3 newdir=Vector3.Lerp(leftIndentDir,rightIndentDir,0.5f);
	                    float ang1 = (Vector3.Angle(new Vector3(-leftIndentDir.z, 0, leftIndentDir.x), newdir));
	                    float rad = (indent - dist) / Mathf.Sin(ang1 * (Mathf.PI / 180));
	                    leftIndentVec=rightIndentVec=cp + newdir * rad;


	                    if(rightInt>startInt) {
	                        // Set one before the target so the caller's i++ lands on rightInt.
	                        // Count-1 ends the caller's loop.
	                        startInt = rightInt - 1;
	                    } else {
	                    	startInt = vecs.Count-1;
	                    }
						return false;
	                }else {
						// With dist at least indent, leftVec and rightVec are already moved to cp
						// but both inset points keep their values.
						return true;
					}
				} else {
					return true;
				}
			} else {
				return true;
			}
		}

		public static void RemoveIndentVecsBehind (ref List<Vector3> indentVecs, ref List<Vector3> baseVecs, ref List<bool> doSurroundingTriangle, Vector3 rightVec, Vector3 baseVec) {

			// Walks back from the newest inset point, removing points that lie behind the new
			// right point, and stops at the first one that does not. baseVecs and the ring flags
			// are trimmed in step so the lists stay parallel.
			for (int i=indentVecs.Count-1; i>=0; i--) {

				// Only points whose cp lies nearer to baseVec than rightVec does are tested; other
				// points are passed over without ending the walk.
				Vector3 cp = ERRoundaboutMesh.ClosestPointOnSegment(rightVec, baseVec, indentVecs[i]);
				if (Vector3.Distance (cp, baseVec) < Vector3.Distance (rightVec, baseVec)) {
					if (OQDDODQQCQ.OQCDCCOQQQ (rightVec, baseVec, indentVecs [i])) {
						indentVecs.RemoveAt (i);
						baseVecs.RemoveAt (i);
						doSurroundingTriangle.RemoveAt (i);
					} else {
						break;
					}
				}
			}
		}
	}
}
