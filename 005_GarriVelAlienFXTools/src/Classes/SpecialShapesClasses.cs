using System;
using System.Windows;
using System.Windows.Media;

namespace GarriVel.AlienFX.Tools.Classes
{
    /// <summary>
    /// Stores its point as EndPoint so every segment type exposes the same position property.
    /// </summary>
    public class StartPoint : Segment
    {
        public SegmentType Type { get { return SegmentType.StartPoint; } }
        public Point EndPoint { get; private set; }

        public StartPoint(Point startPoint)
        {
            EndPoint = startPoint;
        }
    }

    public class Line : Segment
    {
        public SegmentType Type { get { return SegmentType.Line; } }
        public Point EndPoint { get; private set; }

        public Line(Point endPoint)
        {
            EndPoint = endPoint;
        }
    }

    /// <summary>
    /// Holds the arc's end point, radii and sweep direction; it has no start point of its own.
    /// </summary>
    public class Arc : Segment
    {
        public SegmentType Type { get { return SegmentType.Arc; } }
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
