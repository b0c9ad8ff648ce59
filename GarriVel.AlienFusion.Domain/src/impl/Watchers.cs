using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace GarriVel.AlienFusion.Domain.impl
{
    /// <summary>
    /// Calls back, for each power setting it watches, when the OS tells that the setting changed; a window or a
    /// service receives the OS's messages.
    /// </summary>
    public abstract class SettingsWatcher : ISettingsWatcher
    {
        private readonly Dictionary<Guid, SettingChanged> callbacks = new Dictionary<Guid, SettingChanged>();
        private readonly List<IntPtr> registrations = new List<IntPtr>();

        public ISettingsWatcherAPI API { protected get; set; }

        public abstract IntPtr ClientHandle { get; }
        public abstract int RegisterSettingFlag { get; }
        public abstract int ControlFlag { get; }

        protected abstract bool registerEventHandler();

        public void add(Guid setting, SettingChanged callback)
        {
            callbacks[setting] = callbacks.ContainsKey(setting) ? callbacks[setting] + callback : callback;
        }

        public void start()
        {
            if (isRunning || !registerEventHandler())
                return;
            foreach (Guid setting in callbacks.Keys)
                registrations.Add(API.registerSettingChange(ClientHandle, setting, RegisterSettingFlag));
        }

        public void stop()
        {
            registrations.ForEach(API.unregisterSettingChange);
            registrations.Clear();
        }

        public bool isRunning
        {
            get { return registrations.Count > 0; }
        }

        protected void handlePowerSettingChangeEvent(int control, IntPtr eventType, IntPtr eventData)
        {
            if (control != ControlFlag)
                return;
            IPowerBroadcastSetting setting;
            if (eventType.ToInt32() == SettingsWatcherAPIMap.PBT_POWERSETTINGCHANGE)
                setting = API.getPowerBroadcastSetting(eventData);
            else if (eventType.ToInt32() == SettingsWatcherAPIMap.PBT_APMPOWERSTATUSCHANGE)
                setting = API.getPowerStatusChangeBroadcastSetting(eventData);
            else
                return;
            SettingChanged callback;
            if (callbacks.TryGetValue(setting.Setting, out callback))
                callback(setting);
        }
    }

    /// <summary>
    /// The watcher of a service, which gets the power events through its control handler.
    /// </summary>
    public class SettingsWatcherService : SettingsWatcher
    {
        private IntPtr handle = IntPtr.Zero;
        private ServiceEventHandler handler;

        public IServiceBase Client { private get; set; }

        public override IntPtr ClientHandle
        {
            get { return handle; }
        }

        public override int RegisterSettingFlag
        {
            get { return SettingsWatcherAPIMap.DEVICE_NOTIFY_SERVICE_HANDLE; }
        }

        public override int ControlFlag
        {
            get { return SettingsWatcherAPIMap.SERVICE_CONTROL_POWEREVENT; }
        }

        /// <summary>The handler is kept, since the OS calls it for as long as the service runs.</summary>
        protected override bool registerEventHandler()
        {
            handler = eventHandler;
            handle = API.registerEventHandler(Client.Name, handler);
            return handle != IntPtr.Zero && API.watchPowerEvents(handle);
        }

        private int eventHandler(int control, int eventType, IntPtr eventData, IntPtr context)
        {
            handlePowerSettingChangeEvent(control, new IntPtr(eventType), eventData);
            return Client.EventHandler == null ? 0 : Client.EventHandler(control, eventType, eventData, context);
        }
    }

    /// <summary>
    /// A changed setting as the OS sends it: the setting's id, then its new value, an index or a scheme's id.
    /// </summary>
    public class PowerBroadcastSetting : IPowerBroadcastSetting
    {
        public PowerBroadcastSetting(IntPtr eventData)
        {
            var header = (SettingsWatcherAPIMap.POWERBROADCAST_SETTING)Marshal.PtrToStructure(eventData, typeof(SettingsWatcherAPIMap.POWERBROADCAST_SETTING));
            IntPtr data = eventData + Marshal.SizeOf(typeof(SettingsWatcherAPIMap.POWERBROADCAST_SETTING));
            Setting = header.PowerSetting;
            if (header.DataLength >= 16)
                Id = (Guid)Marshal.PtrToStructure(data, typeof(Guid));
            else
                CurrentIndex = Marshal.ReadInt32(data);
        }

        public Guid Setting { get; private set; }
        public int CurrentIndex { get; private set; }
        public Guid Id { get; private set; }
    }

    /// <summary>A change of power source, which carries no value.</summary>
    public class PowerBroadcastStatusChange : IPowerBroadcastSetting
    {
        public PowerBroadcastStatusChange(Guid setting)
        {
            Setting = setting;
        }

        public Guid Setting { get; private set; }
        public int CurrentIndex { get { return 0; } }
        public Guid Id { get { return Guid.Empty; } }
    }
}
