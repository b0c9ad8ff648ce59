/*
 * Signals the controller through system-wide named events, one event name per notification, so any
 * process waiting on that name can react.
 */
using GarriVel.Tools;
using System.Threading;

namespace GarriVel.AlienFX.Tools
{
    public class ControllerStatusEventManager
    {
        public void Disable()
        {
            var controllerEvent = new NamedEvent("DISABLE_CONTROLLER", true, false);
            controllerEvent.Set();
            // Only Disable closes the event handle after signaling it.
            controllerEvent.Handle.Close();
            // The local event is never set, so the caller always pauses for the full second after
            // the disable signal.
            using (var resetEvent = new AutoResetEvent(false))
            {
                resetEvent.Reset();
                resetEvent.WaitOne(1000, false);
            }
        }

        public void Enable()
        {
            var controllerEvent = new NamedEvent("ENABLE_CONTROLLER", true, false);
            controllerEvent.Set();
        }

        public void Loaded()
        {
            var controllerEvent = new NamedEvent("UPDATE_CONTROLLER_LOADED", true, false);
            controllerEvent.Set();
        }

        public void QuickChangeActiveThemeSet()
        {
            var controllerEvent = new NamedEvent("UPDATE_QUICKCHANGE_ACTIVETHEME_SET", true, false);
            controllerEvent.Set();
        }
    }
}
