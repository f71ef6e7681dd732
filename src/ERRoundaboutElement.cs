/*
 * Holds one side road's data for a roundabout as plain public fields with no logic: the ring
 * section indices where it breaks in, its left and right outline points each with a UV list, the
 * inner ring points it meets, and lists for index and shape data. Every list starts empty rather
 * than null, so callers can add to any of them at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    /// <summary>
    /// A side road joining a roundabout: where it breaks into the ring, its outline, and the connection
    /// mesh data built for it.
    /// </summary>
    public class ERRoundaboutElement
    {
        public bool leftFlag;
        public bool rightFlag;
        public bool blendFlag;
        /// <summary>
        /// Indices of ring cross-sections; the example sets 2 and 5 on a ring of 13 sections, with
        /// the side road leaving between them.
        /// </summary>
        public int leftOuterInt;
        public int rightOuterInt;
        /// <summary>
        /// Each outline list pairs by index with its UV list below; the example adds three points
        /// and three UVs to each side.
        /// </summary>
        public List<Vector3> leftOuterSegments = new List<Vector3>();
        public List<Vector3> rightOuterSegments = new List<Vector3>();
        public List<Vector2> leftOuterSegmentsUVs = new List<Vector2>();
        public List<Vector2> rightOuterSegmentsUVs = new List<Vector2>();
        /// <summary>
        /// Pairs by index with innerRoundaboutUVs; the example gives the two ring vertices between
        /// the road's corners.
        /// </summary>
        public List<Vector3> innerRoundaboutPoints = new List<Vector3>();
        public List<Vector2> innerRoundaboutUVs = new List<Vector2>();
        public Material connectionMaterial;
        public List<int> blendCornerPointInts = new List<int>();
        public List<float> blendCornerPointWeights = new List<float>();
        public Vector3 centerPoint;
        public List<int> connectionVecInts = new List<int>();
        public List<int> fullConnectionVecInts = new List<int>();
        public List<Vector2> roadShapeVecs = new List<Vector2>();
        public List<float> roadShapeUVY = new List<float>();
    }
}
