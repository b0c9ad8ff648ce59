/*
 * Key modifiers valued 1, 2, 4 and 8, one bit each.
 */
namespace GarriVel.AlienFX.Tools
{
    public enum KeyModifiers
    {
        Alt = 1,
        Control = 2,
        Shift = 4,
        Windows = 8,
    }
}
