/*
 * A straight path segment to EndPoint; Type always reports Line and the point is fixed at
 * construction.
 */
using System.Windows;

namespace GarriVel.AlienFX.Tools.Classes
{
    public class Line : Segment
    {
        public SegmentType Type
        {
            get { return SegmentType.Line; }
        }

        public Point EndPoint { get; private set; }

        public Line(Point endPoint)
        {
            EndPoint = endPoint;
        }
    }
}
