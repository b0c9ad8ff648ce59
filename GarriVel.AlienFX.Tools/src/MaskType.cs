/*
 * Two mask kinds: white or gray.
 */
namespace GarriVel.AlienFX.Tools
{
    public enum MaskType
    {
        White,
        Gray
    }
}
