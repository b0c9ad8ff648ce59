/*
 * Two event kinds, refresh and update, numbered 0 and 1.
 */
namespace GarriVel.AlienFX.Tools
{
    public enum EventTypeEnum
    {
        Refresh,
        Update
    }
}
