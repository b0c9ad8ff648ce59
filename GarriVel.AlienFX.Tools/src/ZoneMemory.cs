/*
 * Where zone data is kept: EEPROM or RAM.
 */
namespace GarriVel.AlienFX.Tools
{
    public enum ZoneMemory
    {
        EEPROM,
        RAM
    }
}
