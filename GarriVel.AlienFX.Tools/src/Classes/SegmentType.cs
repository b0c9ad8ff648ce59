/*
 * The segment kinds a Segment reports: a start point, an arc or a line.
 */
namespace GarriVel.AlienFX.Tools.Classes
{
    public enum SegmentType
    {
        StartPoint,
        Arc,
        Line
    }
}
