/*
 * Property ids that callers cast to SynDeviceProperty, so the same device read and write calls
 * accept them.
 */
namespace GarriVel.TouchPad.Domain
{
    public enum AdditionalProperty
    {
        VerticalScrollRegionWidth   = 0x010000,
        VerticalScrollingSpeed      = 0x020000,
        HorizontalScrollRegionHeight= 0x040000,
        HorizontalScrollingSpeed    = 0x050000,
        GlobalScrollingModes        = 0x060000,
        PalmCheck                   = 0x1000132
    }
}
