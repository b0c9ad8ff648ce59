/*
 * Zone permission and behaviour bits, combined with bitwise OR.
 */
using System;
namespace GarriVel.AlienFX.Tools
{
    [Flags]
    public enum ZoneFlags
    {
        /// <summary>
        /// The high bits are 32768, 16384 and 8192, and the permission bits run from 1 to 64; for
        /// example 1|2|4 = 7 allows adding, removing and updating actions.
        /// </summary>
        PasiveZone                    = 32768,
        ExecutePseudoactionIfNoLoop   = 16384,
        LoopIfActionPresent           = 8192,
        SetColorAllowed               = 64,
        PulseAllowed                  = 32,
        MorphAllowed                  = 16,
        ChangingLoopAllowed           = 8,
        UpdatingActionsAllowed        = 4,
        RemovingActionsAllowed        = 2,
        AddingActionsAllowed          = 1,
    }
}
