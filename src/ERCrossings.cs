using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    public class ERCrossings
    {
        /// <summary>
        /// Receives a copy of each curb and sidewalk piece's new vertices.
        /// </summary>
        public List<Vector3> debugVecs = new List<Vector3>();
    }
}
