/*
 * COM-visible uint action codes: Morph 1, Pulse 2, Color 3.
 */
using System.Runtime.InteropServices;

namespace GarriVel.AlienFX.Tools
{
    [ComVisible(true)]
    public enum LFX_ActionEnum : uint
    {
        Morph = 0x01,
        Pulse = 0x02,
        Color = 0x03
    }
}
