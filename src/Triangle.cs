/*
 * Three corner references, kept counter-clockwise in x-y by the triangulation.
 */
namespace EasyRoads3Dv3
{
    public class Triangle
    {
        public Point Vertex1;
        public Point Vertex2;
        public Point Vertex3;
    }
}
