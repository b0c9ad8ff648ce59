/*
 * Reads the Windows version from Environment.OSVersion and the computer model from a WMI query on
 * Win32_ComputerSystem.
 */
using System;
using System.Management;
using GarriVel.Tools.Classes;

namespace GarriVel.Tools
{
    public enum OS
    {
        Unknown,
        XP,
        Vista,
        Win7,
        Win8
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The Windows version this runs on; Unknown elsewhere.
        /// </summary>
        public static OS OS
        {
            get
            {
                OperatingSystem system = Environment.OSVersion;
                if (system.Platform != PlatformID.Win32NT)
                    return OS.Unknown;
                // Every 5.x version reads as XP, not only 5.1.
                if (system.Version.Major == 5)
                    return OS.XP;
                // Under major 6, minor 0 is Vista and minor 1 is Win7; any higher minor, such as
                // 6.2 or 6.3, reads as Win8. Majors other than 5 and 6 fall through to Unknown.
                if (system.Version.Major == 6)
                    return system.Version.Minor == 0 ? OS.Vista : system.Version.Minor == 1 ? OS.Win7 : OS.Win8;
                return OS.Unknown;
            }
        }

        /// <summary>
        /// The computer's model as WMI reports it; empty when unknown.
        /// </summary>
        public static string PCModel
        {
            get
            {
                ManagementObjectCollection systems = new WmiAPIMap().GetInstances("SELECT Model FROM Win32_ComputerSystem");
                // A null collection gives the empty string. Otherwise only the first instance's
                // Model is read, and the using block disposes the collection on that return. An
                // empty collection also ends in the empty string.
                if (systems != null)
                    using (systems)
                        foreach (ManagementObject system in systems)
                            return system["Model"].ToString();
                return string.Empty;
            }
        }
    }
}
