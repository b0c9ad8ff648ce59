using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;

namespace GarriVel.AlienFusion.Domain.impl
{
    /// <summary>
    /// Keeps the GPU's power level for the current power source: AC (index 0) or battery.
    /// </summary>
    public class NvService : INvService
    {
        private NV_PWR_SOURCE source = NV_PWR_SOURCE.NVAPI_PWR_SOURCE_AC;
        private NV_LEVEL level = NV_LEVEL.NVAPI_PWR_MZR_SOFT_LIMIT_BAL;

        public INvAPI API { private get; set; }

        public void powerSourceChanged(IPowerBroadcastSetting setting)
        {
            source = setting.CurrentIndex == 0 ? NV_PWR_SOURCE.NVAPI_PWR_SOURCE_AC : NV_PWR_SOURCE.NVAPI_PWR_SOURCE_BATT;
            apply();
        }

        public void powerMizerChanged(IPowerBroadcastSetting setting)
        {
            level = (NV_LEVEL)setting.CurrentIndex;
            apply();
        }

        private void apply()
        {
            if (API.canInitialize() && API.isPowerMizerSupported())
                API.setPowerMizerSoftLimit(source, level);
        }
    }

    /// <summary>
    /// Dims the display once the user has been idle for TimeExpected seconds, and brings it back on the next input.
    /// </summary>
    public class DimController : IDimController
    {
        public IDimAPI Api { private get; set; }
        public IInputController IO { private get; set; }
        public IService Timer { private get; set; }
        public int TimeExpected { get; set; }
        public int DimValue { get; set; }

        public bool CanDim
        {
            get { return Api.canDim(); }
        }

        public void start()
        {
            Timer.start();
        }

        public void stop()
        {
            Timer.stop();
            Api.shine();
        }

        public bool isRunning
        {
            get { return Timer.isRunning; }
        }

        public void onTime(object state)
        {
            if (TimeExpected > 0 && IO.getSecondsSinceLastUserInput() >= TimeExpected)
            {
                Api.DimValue = DimValue;
                Api.dim();
            }
            else if (Api.hasDimmed)
            {
                Api.shine();
            }
        }
    }

    public class InputController : IInputController
    {
        public int getSecondsSinceLastUserInput()
        {
            var info = new APIMap.LASTINPUTINFO { size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(APIMap.LASTINPUTINFO)) };
            APIMap.GetLastInputInfo(ref info);
            return (Environment.TickCount - info.time) / Settings.oneSecond;
        }
    }

    /// <summary>
    /// Keeps the named program running, under the interactive user or under the system's.
    /// </summary>
    public class ProcessController : IProcessController
    {
        public IProcessAPI Api { private get; set; }
        public IService Timer { private get; set; }
        public string Name { get; set; }
        public bool CheckUnderSystemUser { get; set; }

        public void start()
        {
            Timer.start();
        }

        public void stop()
        {
            Timer.stop();
        }

        public bool isRunning
        {
            get { return Timer.isRunning; }
        }

        public void OnTime(object state)
        {
            if (CheckUnderSystemUser)
                ensureIsRunningUnderSystemUser();
            else
                ensureIsRunningUnderInteractiveUser();
        }

        private IProcess[] running
        {
            get { return Api.getByName(Path.GetFileNameWithoutExtension(Name)); }
        }

        public void ensureIsRunningUnderInteractiveUser()
        {
            if (Api.existInteractiveUser() && !running.Any(process => process.BelongsToInteractiveUser))
                Api.startAsInteractiveUser(Name);
        }

        /// <summary>An instance of the interactive user's gives way to one of the system's.</summary>
        public void ensureIsRunningUnderSystemUser()
        {
            IProcess[] processes = running;
            foreach (IProcess process in processes.Where(process => process.BelongsToInteractiveUser))
                process.kill();
            if (processes.All(process => process.BelongsToInteractiveUser))
                Process.Start(Name);
        }
    }

    /// <summary>
    /// The programs of a name, and whether they run in the interactive user's session rather than the services'.
    /// </summary>
    public class ProcessAPI : IProcessAPI
    {
        public IProcess[] getByName(string name)
        {
            return Process.GetProcessesByName(name).Select(process => (IProcess)new ProcessWrapper(process) { BelongsToInteractiveUser = process.SessionId == Process.GetCurrentProcess().SessionId && existInteractiveUser() }).ToArray();
        }

        public void startAsInteractiveUser(string fullPath)
        {
            Process.Start(fullPath);
        }

        public bool existInteractiveUser()
        {
            return Environment.UserInteractive;
        }
    }

    public class EventLog : ILog
    {
        private const string Source = "AlienFusion";

        public void write(string msg)
        {
            System.Diagnostics.EventLog.WriteEntry(Source, msg);
        }
    }

    /// <summary>
    /// WMI queries, and the display's brightness through WMI.
    /// </summary>
    public class WmiAPI : GarriVel.Tools.Classes.WmiAPIMap, IWmiAPI
    {
        /// <summary>Null when the display's brightness cannot be set.</summary>
        public IWmiMonitorBrightness getInstanceOfMonitorBrightness()
        {
            ManagementObjectCollection monitors = GetInstances("SELECT * FROM WmiMonitorBrightnessMethods", @"root\WMI");
            ManagementObjectCollection levels = GetInstances("SELECT CurrentBrightness FROM WmiMonitorBrightness", @"root\WMI");
            using (monitors)
            using (levels)
            {
                if (monitors == null || levels == null)
                    return null;
                return new MonitorBrightness(monitors.Cast<ManagementObject>().First(), Convert.ToInt32(levels.Cast<ManagementObject>().First()["CurrentBrightness"]));
            }
        }

        private class MonitorBrightness : IWmiMonitorBrightness
        {
            private const int Timeout = 1;
            private readonly ManagementObject monitor;
            private readonly int original;

            public MonitorBrightness(ManagementObject monitor, int original)
            {
                this.monitor = monitor;
                this.original = original;
            }

            public void setBrightness(int level)
            {
                monitor.InvokeMethod("WmiSetBrightness", new object[] { Timeout, level });
            }

            public void restoreBrightness()
            {
                setBrightness(original);
            }
        }
    }
}
