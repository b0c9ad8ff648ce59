/*
 * A path segment for an elliptical arc ending at EndPoint, with the given radii and sweep
 * direction. Type always reports Arc, and the private setters fix all values at construction.
 */
using System.Windows;
using System.Windows.Media;

namespace GarriVel.AlienFX.Tools.Classes
{
    public class Arc : Segment
    {
        public SegmentType Type
        {
            get { return SegmentType.Arc; }
        }

        public Point EndPoint { get; private set; }

        public Size Radius { get; private set; }

        public SweepDirection Direction { get; private set; }

        public Arc(Point endPoint, Size radius, SweepDirection direction)
        {
            EndPoint = endPoint;
            Radius = radius;
            Direction = direction;
        }
    }
}
