/*
 * Defines the presenter contract and the tapping page's presenter. The presenter copies the
 * service's four tap settings onto the view. For each toggle, it hands the view's current value to
 * the service, which builds a command that the EventTrigger fires.
 */
using GarriVel.TouchPad.App.Helpers;
using GarriVel.TouchPad.App.Views;
using GarriVel.TouchPad.Domain;

namespace GarriVel.TouchPad.App.Presenters
{
    /// <summary>
    /// Joins a page's view to its service; changes go out as commands through the event trigger.
    /// </summary>
    public interface Presenter<M, V>
    {
        M Model { get; set; }
        V View { get; set; }
        EventTrigger EventTrigger { get; set; }
    }

    public class TappingPresenter : PresenterBase<TappingService, TappingView>
    {
        /// <summary>
        /// Model and View must both be set before this runs; the factory sets them in the
        /// initializer and refreshes right after.
        /// </summary>
        public void refresh()
        {
            View.IsTapEnabled = Model.IsTapEnabled;
            View.IsDragEnabled = Model.IsDragEnabled;
            View.IsDragLockEnabled = Model.IsDragLockEnabled;
            View.IsDisabledIfMouseAttached = Model.IsDisabledIfMouseAttached;
        }

        public void toggleIsTapEnabled()
        {
            // The value is taken from the view, so the view must already hold the user's change
            // when a toggle method is called.
            EventTrigger.fire(Model.newCommandToSetIsTapEnabledWith(View.IsTapEnabled));
        }

        public void toggleIsDragEnabled()
        {
            EventTrigger.fire(Model.newCommandToSetIsDragEnabledWith(View.IsDragEnabled));
        }

        public void toggleIsDragLockEnabled()
        {
            EventTrigger.fire(Model.newCommandToSetIsDragLockEnabledWith(View.IsDragLockEnabled));
        }

        public void toggleIsDisabledIfMouseAttached()
        {
            EventTrigger.fire(Model.newCommandToSetIsDisabledIfMouseAttachedWith(View.IsDisabledIfMouseAttached));
        }
    }
}
