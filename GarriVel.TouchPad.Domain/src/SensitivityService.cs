/*
 * Contract for reading the contact-area and finger-pressure settings and building commands to
 * change them.
 */
namespace GarriVel.TouchPad.Domain
{
    public interface SensitivityService
    {
        int ContactArea { get; }

        int FingerPressure { get; }

        EquatableCommand newCommandToSetContactAreaWith(int newValue);

        EquatableCommand newCommandToSetFingerPressureWith(int newValue);
    }
}
