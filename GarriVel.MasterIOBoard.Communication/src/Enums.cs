using System;

namespace GarriVel.MasterIOBoard.Communication
{
    /// <summary>
    /// The kind of a lighting device. The lowest value is the main device; the older names stay as aliases.
    /// </summary>
    public enum DeviceType
    {
        Chassis = 1,
        Ambient = 2,
        Generic = 4,
        THIRD_PARTY_DEVICE = Generic,
        RGB_OTHER = Generic
    }

    public enum DeviceStatus
    {
        NoError,
        Missing,
        FirmwareIsNeeded
    }

    /// <summary>
    /// How a device is reset before a visualization: its state only, or every LED off as well.
    /// </summary>
    public enum ResetModifiers
    {
        ResetState,
        ResetLedState
    }

    public enum DimLigthsMode
    {
        KEEPCURRENT,
        SETMINIMUMONBATTERY
    }

    /// <summary>
    /// The persistent slot of a visualization; the values are those of the visualization types.
    /// </summary>
    public enum DataID : byte
    {
        Default = 1,
        ACSleep = 2,
        NewEmail = 3,
        Application = 4,
        ACFullyCharge = 5,
        ACCharging = 6,
        DCSleep = 7,
        DCWorking = 8,
        DCLowBattery = 9
    }

    [Flags]
    public enum LightingTransitionAnimation
    {
        NONE = 0,
        SIMPLE = 1,
        ZONE_DEPENDENT = 2
    }
}
