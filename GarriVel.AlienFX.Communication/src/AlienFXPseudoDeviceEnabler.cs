/*
 * Declares a discovery call and a property exposing a pseudo device.
 */
namespace GarriVel.AlienFX.Communication
{
    public interface AlienFXPseudoDeviceEnabler
    {
        AlienFXCapableDevice PseudoDevice { get; }

        void DiscoverPseudoDevice();
    }
}
