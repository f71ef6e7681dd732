namespace EasyRoads3Dv3
{
    /// <summary>
    /// Shared settings: how far the crossing surface keeps from its outline, and how wide its outer ring is.
    /// </summary>
    public class ERModularBase
    {
        public float minIndent;
        public float minSurrounding;
    }
}
