/*
 * Stores a pair of double coordinates, set by the constructor and writable afterwards through
 * public setters.
 */
namespace EasyRoads3Dv3
{
    public class ERPoint
    {
        public double x { get; set; }

        public double y { get; set; }

        public ERPoint(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
