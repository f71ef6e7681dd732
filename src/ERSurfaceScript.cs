using UnityEngine;

namespace EasyRoads3Dv3
{
    /// <summary>
    /// Marks a crossing's surface object.
    /// </summary>
    public class ERSurfaceScript : MonoBehaviour
    {
    }
}
