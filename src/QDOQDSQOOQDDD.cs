using System.Collections.Generic;

namespace EasyRoads3Dv3
{
    /// <summary>
    /// A crossing corner's curb and sidewalk settings.
    /// </summary>
    public class QDOQDSQOOQDDD
    {
        public float curbDepth;
        public float sidewalkWidth1;
        public float beveledDepth;
        public float beveledHeight;
        public bool outerCurb;
        public List<float> sidewalkUVs = new List<float>();
    }
}
