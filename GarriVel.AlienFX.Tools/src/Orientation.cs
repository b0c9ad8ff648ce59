/*
 * Vertical or horizontal orientation, 0 and 1.
 */
namespace GarriVel.AlienFX.Tools
{
    public enum Orientation
    {
        Vertical,
        Horizontal
    }
}
