using UnityEngine;

namespace EasyRoads3Dv3
{
    /// <summary>
    /// A road joining a crossing: the surface vertex indices and positions at its left and right side.
    /// </summary>
    public class ERCrossingElement
    {
        public int leftIndent;
        public int rightIndent;
        public int leftSurrounding;
        public int rightSurrounding;
        public Vector3 leftIndentV3;
        public Vector3 rightIndentV3;
        public Vector3 leftSurroundingV3;
        public Vector3 rightSurroundingV3;
    }
}
