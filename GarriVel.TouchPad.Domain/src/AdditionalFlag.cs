/*
 * Declares a flag bit, 0x8, that scrolling code sets or reads within a property value.
 */
namespace GarriVel.TouchPad.Domain
{
    public enum AdditionalFlag
    {
        SelectItemUnderPointer      = 0x8
    }
}
