using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    /// <summary>
    /// A crossing's outline and the surface built from it. surfaceVecType marks each outline point:
    /// 2 and then 1 at each road mouth, 0 elsewhere; surfaceConnectionInt names each point's crossing
    /// element.
    /// </summary>
    public class ERCrossingPrefabs : MonoBehaviour
    {
        public List<Vector3> surfaceVecs = new List<Vector3>();
        public List<int> surfaceVecType = new List<int>();
        public List<int> surfaceConnectionInt = new List<int>();
        public List<int> surfaceSurroundingInts = new List<int>();
        public List<ERCrossingElement> crossingElements = new List<ERCrossingElement>();
        public List<Vector3> indentVecs = new List<Vector3>();
        public GameObject surfaceObject;
        public Vector3[] surfaceMeshVecs;
    }
}
