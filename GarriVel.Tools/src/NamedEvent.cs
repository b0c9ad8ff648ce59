using System.Threading;

namespace GarriVel.Tools
{
    /// <summary>
    /// A system-wide event that other parts of the suite wait on by name.
    /// </summary>
    public class NamedEvent
    {
        readonly EventWaitHandle handle;

        public NamedEvent(string name, bool manualReset, bool initialState)
        {
            handle = new EventWaitHandle(initialState, manualReset ? EventResetMode.ManualReset : EventResetMode.AutoReset, name);
        }

        public bool Set()
        {
            return handle.Set();
        }

        /// <summary>
        /// The handle to wait on and reset.
        /// </summary>
        public EventWaitHandle Handle
        {
            get { return handle; }
        }
    }

    /// <summary>
    /// Tells the focus hooks to start, stop or end their monitoring.
    /// </summary>
    public static class HookNamedEvents
    {
        public static void SendEnableHookNotification()
        {
            new NamedEvent("ENABLE_HOOK", true, false).Set();
        }

        public static void SendDisableHookNotification()
        {
            new NamedEvent("DISABLE_HOOK", true, false).Set();
        }

        public static void SendShutdownHookNotification()
        {
            new NamedEvent("SHUTDOWN_HOOK", true, false).Set();
        }
    }
}
