/*
 * Wraps Windows service-control and power-notification calls from SettingsWatcherAPIMap for the
 * settings watchers. A service registers a control handler with registerEventHandler and passes
 * the returned handle to watchPowerEvents, which reports the service running and accepting power
 * events. The same handle later goes to requestStop. A window or service can also register
 * per-setting notifications, whose handle must later go to unregisterSettingChange.
 */
using System;

namespace GarriVel.AlienFusion.Domain.impl
{
    public class SettingsWatcherAPI : ISettingsWatcherAPI
    {
        
        public IntPtr registerEventHandler(string name, ServiceEventHandler function)
        {
            // The context passed is IntPtr.Zero, so the handler receives no context pointer of its
            // own.
            return SettingsWatcherAPIMap.RegisterServiceCtrlHandlerEx(name, function, IntPtr.Zero);
        }

        private SettingsWatcherAPIMap.SERVICE_STATUS watchPowerEventsStatus
        {
            get
            {
                SettingsWatcherAPIMap.SERVICE_STATUS status = new SettingsWatcherAPIMap.SERVICE_STATUS();
                status.serviceType = SettingsWatcherAPIMap.SERVICE_WIN32_OWN_PROCESS;
                status.currentState = SettingsWatcherAPIMap.SERVICE_RUNNING;
                // Accepting SERVICE_ACCEPT_POWEREVENT is what has power events delivered to the
                // registered handler, along with stop and shutdown requests.
                status.controlsAccepted = SettingsWatcherAPIMap.SERVICE_ACCEPT_STOP |
                                        SettingsWatcherAPIMap.SERVICE_ACCEPT_SHUTDOWN |
                                        SettingsWatcherAPIMap.SERVICE_ACCEPT_POWEREVENT;
                return status;
            }
        }

        private SettingsWatcherAPIMap.SERVICE_STATUS stopRequested
        {
            get
            {
                SettingsWatcherAPIMap.SERVICE_STATUS status = new SettingsWatcherAPIMap.SERVICE_STATUS();
                status.serviceType = SettingsWatcherAPIMap.SERVICE_WIN32_OWN_PROCESS;
                // Only the type and state are set, so this status lists no accepted controls.
                status.currentState = 1;
                return status;
            }
           
        }

        public bool watchPowerEvents(IntPtr eventHandler)
        {
            return couldSetServiceStatus(eventHandler, watchPowerEventsStatus);
        }

        public bool requestStop(IntPtr eventHandler)
        {
            return couldSetServiceStatus(eventHandler, stopRequested);
        }

        private bool couldSetServiceStatus(IntPtr eventHandler, SettingsWatcherAPIMap.SERVICE_STATUS status)
        {
            // A nonzero result counts as success.
            return SettingsWatcherAPIMap.SetServiceStatus(eventHandler, ref status) != 0;
        }

        public IPowerBroadcastSetting getPowerBroadcastSetting(IntPtr eventData)
        {
            // The event data pointer is handed as it is to PowerBroadcastSetting.
            return new PowerBroadcastSetting(eventData);
        }

        public IPowerBroadcastSetting getPowerStatusChangeBroadcastSetting(IntPtr eventData)
        {
            // Built from Settings.PowerStatusChange alone.
            return new PowerBroadcastStatusChange(Settings.PowerStatusChange);
        }

        public IntPtr registerSettingChange(IntPtr handle, Guid setting, int flags)
        {
            // setting is a local copy, and its address is what goes to
            // RegisterPowerSettingNotification; the returned handle is the one
            // unregisterSettingChange takes.
            return SettingsWatcherAPIMap.RegisterPowerSettingNotification(handle, ref setting, flags);
        }

        public void unregisterSettingChange(IntPtr handle)
        {
            SettingsWatcherAPIMap.UnregisterPowerSettingNotification(handle);
        }
    }
}
