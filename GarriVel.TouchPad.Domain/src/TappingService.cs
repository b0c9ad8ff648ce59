/*
 * Contract for the tap, drag, drag-lock and disable-on-external-mouse settings. Getters read the
 * current state, and each builder returns a command that applies one new value when executed.
 */
namespace GarriVel.TouchPad.Domain
{
    public interface TappingService
    {
        bool IsTapEnabled { get; }

        bool IsDragEnabled { get; }

        bool IsDragLockEnabled { get; }

        bool IsDisabledIfMouseAttached { get; }

        EquatableCommand newCommandToSetIsTapEnabledWith(bool value);

        EquatableCommand newCommandToSetIsDragEnabledWith(bool value);

        EquatableCommand newCommandToSetIsDragLockEnabledWith(bool value);

        EquatableCommand newCommandToSetIsDisabledIfMouseAttachedWith(bool value);
    }
}
