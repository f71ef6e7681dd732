/*
 * Holds two static Vector3 lists shared by all callers; instances carry no state of their own.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EasyRoads3Dv3
{
    public class ERDebug
    {
        public ERDebug()
        {
        }
        public static List<Vector3> leftTHandles = new List<Vector3>();
        public static List<Vector3> rightTHandles = new List<Vector3>();
    }
}
