/*
 * Presence flags: InTheme is 1 and InSystem is 2, so both together make 3.
 */
using System;

namespace GarriVel.AlienFX.Tools
{
    [Flags]
    public enum DevicesPresenceStatus
    {
        Initialized = 0,
        InTheme = 1,
        InSystem = 2,
        InSystemAndTheme = InSystem | InTheme
    }
}
