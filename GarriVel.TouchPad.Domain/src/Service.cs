/*
 * Services receive their touchpad API through a write-only property.
 */
namespace GarriVel.TouchPad.Domain
{
    public interface Service
    {
        TouchPadAPI API { set; }
    }
}
