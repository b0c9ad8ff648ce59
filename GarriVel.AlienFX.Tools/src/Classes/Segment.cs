/*
 * A path segment reports its kind and the WPF Point where it ends.
 */
using System;
using System.Windows;

namespace GarriVel.AlienFX.Tools.Classes
{
    public interface Segment
    {
        SegmentType Type { get; }
        Point EndPoint { get; } 
    }
}
