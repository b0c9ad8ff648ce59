/*
 * Names the 27 light positions of a 3 by 3 by 3 grid as single bits of a UInt32 flags enum: front,
 * middle or rear depth, lower, middle or upper height, and left, center or right column. Composite
 * masks select a whole face or side of that grid. LightData pairs a text description with one
 * location value, which may be a single bit or an OR of several, and both are fixed at
 * construction.
 */
using System;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.AlienFX.Communication
{
    [Flags]
    public enum LightLocation3rdParty
        : UInt32
    {
        /// <summary>
        /// Bit index is 9 × depth + 3 × height + column, counting front, lower and left as 0 and
        /// rear, upper and right as 2; MIDDLE_UPPER_CENTER is 9 + 6 + 1 = 16, matching 1 &lt;&lt;
        /// 16. Each position owns one bit, so positions combine with | and are tested with &amp;.
        /// </summary>
        FRONT_LOWER_LEFT     = 1 << 0,
        FRONT_LOWER_CENTER   = 1 << 1,
        FRONT_LOWER_RIGHT    = 1 << 2,
        FRONT_MIDDLE_LEFT    = 1 << 3,
        FRONT_MIDDLE_CENTER  = 1 << 4,
        FRONT_MIDDLE_RIGHT   = 1 << 5,
        FRONT_UPPER_LEFT     = 1 << 6,
        FRONT_UPPER_CENTER   = 1 << 7,
        FRONT_UPPER_RIGHT    = 1 << 8,
        MIDDLE_LOWER_LEFT    = 1 << 9,
        MIDDLE_LOWER_CENTER  = 1 << 10,
        MIDDLE_LOWER_RIGHT   = 1 << 11,
        MIDDLE_MIDDLE_LEFT   = 1 << 12,
        MIDDLE_MIDDLE_CENTER = 1 << 13,
        MIDDLE_MIDDLE_RIGHT  = 1 << 14,
        MIDDLE_UPPER_LEFT    = 1 << 15,
        MIDDLE_UPPER_CENTER  = 1 << 16,
        MIDDLE_UPPER_RIGHT   = 1 << 17,
        REAR_LOWER_LEFT      = 1 << 18,
        REAR_LOWER_CENTER    = 1 << 19,
        REAR_LOWER_RIGHT     = 1 << 20,
        REAR_MIDDLE_LEFT     = 1 << 21,
        REAR_MIDDLE_CENTER   = 1 << 22,
        REAR_MIDDLE_RIGHT    = 1 << 23,
        REAR_UPPER_LEFT      = 1 << 24,
        REAR_UPPER_CENTER    = 1 << 25,
        REAR_UPPER_RIGHT     = 1 << 26,
        /// <summary>
        /// Union of bits 0 through 26, which is 0x07FFFFFF; bits 27 to 31 of the UInt32 have no
        /// name.
        /// </summary>
        ALL                  = (FRONT_LOWER_LEFT | FRONT_LOWER_CENTER | FRONT_LOWER_RIGHT |
                                 FRONT_MIDDLE_LEFT | FRONT_MIDDLE_CENTER | FRONT_MIDDLE_RIGHT |
                                 FRONT_UPPER_LEFT | FRONT_UPPER_CENTER | FRONT_UPPER_RIGHT |
                                 MIDDLE_LOWER_LEFT | MIDDLE_LOWER_CENTER | MIDDLE_LOWER_RIGHT |
                                 MIDDLE_MIDDLE_LEFT | MIDDLE_MIDDLE_CENTER | MIDDLE_MIDDLE_RIGHT |
                                 MIDDLE_UPPER_LEFT | MIDDLE_UPPER_CENTER | MIDDLE_UPPER_RIGHT |
                                 REAR_LOWER_LEFT | REAR_LOWER_CENTER | REAR_LOWER_RIGHT |
                                 REAR_MIDDLE_LEFT | REAR_MIDDLE_CENTER | REAR_MIDDLE_RIGHT |
                                 REAR_UPPER_LEFT | REAR_UPPER_CENTER | REAR_UPPER_RIGHT),
        /// <summary>
        /// Bits 0 to 8 (0x1FF), the nine front positions.
        /// </summary>
        ALL_FRONT            = (FRONT_LOWER_LEFT | FRONT_LOWER_CENTER | FRONT_LOWER_RIGHT |
                                 FRONT_MIDDLE_LEFT | FRONT_MIDDLE_CENTER | FRONT_MIDDLE_RIGHT |
                                 FRONT_UPPER_LEFT | FRONT_UPPER_CENTER | FRONT_UPPER_RIGHT),
        /// <summary>
        /// Bits 18 to 26, the nine rear positions.
        /// </summary>
        ALL_REAR             = (REAR_LOWER_LEFT | REAR_LOWER_CENTER | REAR_LOWER_RIGHT |
                                 REAR_MIDDLE_LEFT | REAR_MIDDLE_CENTER | REAR_MIDDLE_RIGHT |
                                 REAR_UPPER_LEFT | REAR_UPPER_CENTER | REAR_UPPER_RIGHT),
        /// <summary>
        /// The composite masks overlap, since FRONT_LOWER_LEFT is in ALL, ALL_FRONT, ALL_LOWER and
        /// ALL_LEFT, so test membership with (value &amp; mask) != 0 rather than equality.
        /// </summary>
        ALL_LOWER            = (FRONT_LOWER_LEFT | FRONT_LOWER_CENTER | FRONT_LOWER_RIGHT |
                                 MIDDLE_LOWER_LEFT | MIDDLE_LOWER_CENTER | MIDDLE_LOWER_RIGHT |
                                 REAR_LOWER_LEFT | REAR_LOWER_CENTER | REAR_LOWER_RIGHT),
        ALL_UPPER            = (FRONT_UPPER_LEFT | FRONT_UPPER_CENTER | FRONT_UPPER_RIGHT |
                                 MIDDLE_UPPER_LEFT | MIDDLE_UPPER_CENTER | MIDDLE_UPPER_RIGHT |
                                 REAR_UPPER_LEFT | REAR_UPPER_CENTER | REAR_UPPER_RIGHT),
        /// <summary>
        /// Every third bit starting at 0: bits 0, 3, 6 and so on up to 24; ALL_RIGHT is the same
        /// pattern starting at bit 2.
        /// </summary>
        ALL_LEFT             = (FRONT_LOWER_LEFT | FRONT_MIDDLE_LEFT | FRONT_UPPER_LEFT |
                                 MIDDLE_LOWER_LEFT | MIDDLE_MIDDLE_LEFT | MIDDLE_UPPER_LEFT |
                                 REAR_LOWER_LEFT | REAR_MIDDLE_LEFT | REAR_UPPER_LEFT),
        ALL_RIGHT            = (FRONT_LOWER_RIGHT | FRONT_MIDDLE_RIGHT | FRONT_UPPER_RIGHT |
                                 MIDDLE_LOWER_RIGHT | MIDDLE_MIDDLE_RIGHT | MIDDLE_UPPER_RIGHT |
                                 REAR_LOWER_RIGHT | REAR_MIDDLE_RIGHT | REAR_UPPER_RIGHT),
    }


    /// <summary>
    /// The constructor stores both arguments as given, with no checks, so a null description or a
    /// zero location is kept as is.
    /// </summary>
    public class LightData
    {
        public LightData(string descrip, LightLocation3rdParty location) 
        {
            Description = descrip;
            Location = location;
        }

        public string Description { get; private set; }
        public LightLocation3rdParty Location { get; private set; }
    }
}
