/*
 * Visualization event kinds, refresh, update, default and lightmap, numbered 0 to 3.
 */
namespace GarriVel.AlienFX.Tools
{
    public enum VisEventType
    {
        Refresh,
        Update,
        Default,
        Lightmap
    }
}
