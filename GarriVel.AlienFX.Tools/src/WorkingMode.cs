/*
 * Basic and Advanced modes; GFX and DTS are aliases of the same two values.
 */
namespace GarriVel.AlienFX.Tools
{
    public enum WorkingMode
    {
        Basic,
        Advanced,
        GFX = Basic,
        DTS = Advanced
    }
}
