/*
 * Marks where a path begins. The constructor's start point is stored in EndPoint, the property
 * name the other segments also use. Type always reports StartPoint.
 */
using System.Windows;

namespace GarriVel.AlienFX.Tools.Classes
{
    public class StartPoint : Segment
    {
        public SegmentType Type
        {
            get { return SegmentType.StartPoint; }
        }

        public Point EndPoint
        {
            get; 
            private set;
        }

        public StartPoint(Point startPoint)
        {
            EndPoint = startPoint;
        }
    }
}
