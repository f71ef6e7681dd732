/*
 * A mutable point of three public floats; the triangulation tells points apart by reference.
 */
namespace EasyRoads3Dv3
{
    public class Point
    {
        public float x;
        public float y;
        public float z;

        public Point(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
}
