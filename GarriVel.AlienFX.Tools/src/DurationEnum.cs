/*
 * Byte-backed duration kinds: short, long, or power status.
 */
namespace GarriVel.AlienFX.Tools
{
    public enum DurationEnum : byte
    {
        Short,
        Long,
        PowerStatus
    }
}
