using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Management;
using GarriVel.Tools.Classes;
using Microsoft.Win32;

namespace GarriVel.CommandCenter.Tools
{
    public enum Manufacturer
    {
        Cyberel,
        Torritix
    }

    /// <summary>
    /// Full: the whole suite; Lite: no balloons and no tray menu; AlienFX: the lighting programs alone.
    /// </summary>
    public enum UIMode
    {
        Full,
        Lite,
        AlienFX
    }

    public enum ImageType
    {
        Icon,
        ChassisOn
    }

    public interface UIModeProvider
    {
        UIMode Mode { get; }
    }

    public interface ManufacturerProvider
    {
        Manufacturer Manufacturer { get; }
    }

    public interface ImageNameFormatter
    {
        string ToString(ImageType type, string model);
    }

    /// <summary>The BIOS switch that stops the battery from charging.</summary>
    public interface BatteryChargingDisableService
    {
        bool IsBatteryChargingDisabled { get; set; }
    }

    public interface RequiredAppArgs
    {
        string FileName { get; }
        string Arguments { get; }
        int DelayInMilliseconds { get; }
    }

    public class RequiredAppArgsClass : RequiredAppArgs
    {
        public RequiredAppArgsClass(string fileName, string arguments, int delayInMilliseconds)
        {
            FileName = fileName;
            Arguments = arguments;
            DelayInMilliseconds = delayInMilliseconds;
        }

        public string FileName { get; private set; }
        public string Arguments { get; private set; }
        public int DelayInMilliseconds { get; private set; }
    }

    /// <summary>
    /// Starts the companion programs that are not running yet, each after its delay; a failed start is skipped.
    /// </summary>
    public class RequiredApplicationsLauncherApp
    {
        readonly List<RequiredAppArgs> applications;

        public RequiredApplicationsLauncherApp(List<RequiredAppArgs> applications)
        {
            this.applications = applications;
        }

        public void LaunchApplications()
        {
            foreach (RequiredAppArgs application in applications)
            {
                if (Process.GetProcessesByName(System.IO.Path.GetFileNameWithoutExtension(application.FileName)).Length > 0)
                    continue;
                System.Threading.Thread.Sleep(application.DelayInMilliseconds);
                try
                {
                    Process.Start(application.FileName, application.Arguments);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
            }
        }
    }

    /// <summary>
    /// Where the suite is installed: the InstallDir that setup writes, else this program's folder.
    /// </summary>
    public static class PathProvider
    {
        public static string CommandCenterPath
        {
            get
            {
                string installDir = Classes.ObjectFactory.NewCommandCenterSettings(false).GetRegistryValue("InstallDir") as string;
                return (installDir ?? AppDomain.CurrentDomain.BaseDirectory).TrimEnd('\\', '/');
            }
        }
    }

    public static class UICulture
    {
        public static CultureInfo Current
        {
            get { return CultureInfo.CurrentUICulture; }
        }
    }
}

namespace GarriVel.CommandCenter.Tools.Classes
{
    public static class ObjectFactory
    {
        public static UIModeProvider NewUIModeProvider()
        {
            return new UIModeProviderClass();
        }

        public static ManufacturerProvider NewManufacturerProvider()
        {
            return new ManufacturerProviderClass();
        }

        public static ImageNameFormatter NewImageNameFormatter()
        {
            return new ImageNameFormatterClass();
        }

        public static BatteryChargingDisableService NewBatteryChargingDisableService()
        {
            return new BatteryChargingDisableServiceClass();
        }

        /// <summary>The values that setup keeps under HKLM\SOFTWARE\Cyberel\Command Center.</summary>
        internal static GarriVel.Tools.RegistryService NewCommandCenterSettings(bool writable)
        {
            return GarriVel.Tools.Classes.ObjectFactory.NewRegistryService(writable, Registry.LocalMachine, "SOFTWARE", @"Cyberel\Command Center");
        }
    }

    /// <summary>
    /// The mode that setup stores as UIMode under the Command Center key; Full when none is stored.
    /// </summary>
    public class UIModeProviderClass : UIModeProvider
    {
        public UIMode Mode
        {
            get
            {
                object mode = ObjectFactory.NewCommandCenterSettings(false).GetRegistryValue("UIMode");
                return mode == null ? UIMode.Full : (UIMode)Enum.Parse(typeof(UIMode), mode.ToString());
            }
        }
    }

    /// <summary>
    /// The maker of this computer, as WMI reports it.
    /// </summary>
    public class ManufacturerProviderClass : ManufacturerProvider
    {
        public Manufacturer Manufacturer
        {
            get
            {
                ManagementObjectCollection systems = new WmiAPIMap().GetInstances("SELECT Manufacturer FROM Win32_ComputerSystem");
                if (systems != null)
                    using (systems)
                        foreach (ManagementObject system in systems)
                            if (system["Manufacturer"].ToString().IndexOf("Torritix", StringComparison.OrdinalIgnoreCase) >= 0)
                                return Manufacturer.Torritix;
                return Manufacturer.Cyberel;
            }
        }
    }

    public class ImageNameFormatterClass : ImageNameFormatter
    {
        /// <summary>
        /// "&lt;model&gt;Icon.png", "ChassisOn.png" and so on: the type's name after the model's.
        /// </summary>
        public string ToString(ImageType type, string model)
        {
            return string.Format("{0}{1}.png", model, type);
        }
    }
}

namespace GarriVel.CommandCenter.Tools.Classes
{
    /// <summary>
    /// The BIOS support component keeps the switch as BatteryChargingDisabled under the Command Center key.
    /// </summary>
    public class BatteryChargingDisableServiceClass : BatteryChargingDisableService
    {
        public bool IsBatteryChargingDisabled
        {
            get
            {
                object value = ObjectFactory.NewCommandCenterSettings(false).GetRegistryValue("BatteryChargingDisabled");
                return value != null && Convert.ToBoolean(value);
            }
            set
            {
                ObjectFactory.NewCommandCenterSettings(true).SetRegistryValue("BatteryChargingDisabled", value);
            }
        }
    }
}

namespace GarriVel.CommandCenter.Tools.ThirdPartySupport
{
    /// <summary>
    /// Third-party devices are listed under AFXCapableDevices as VID_xxxx&amp;PID_yyyy keys holding their DLL names.
    /// </summary>
    public static class ThirdPartyDeviceHelper
    {
        public static string GetDLLNameFor(string vendorId, string productId, string valueName)
        {
            object value = GarriVel.Tools.Classes.ObjectFactory.NewRegistryService(false, Registry.LocalMachine, "SOFTWARE",
                string.Format(@"Cyberel\System\AFXCapableDevices\VID_{0}&PID_{1}", vendorId, productId)).GetRegistryValue(valueName);
            return value as string ?? string.Empty;
        }
    }
}
