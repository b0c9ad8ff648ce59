/*
 * Reports the machine's PC system type as a small number read through WMI. PCSystemType picks the
 * path by OS major version: ForVista reads Win32_ComputerSystem directly, while ForXP maps the
 * enclosure's chassis type. WmiApiMap must be set before either getter runs, and both return 0
 * when nothing is found or reading fails.
 */
using System;
using System.Management;

namespace GarriVel.Tools.Classes {
    public class PCSystemTypeReaderClass : PCSystemTypeReader {
        public WmiAPIMap WmiApiMap { get; set; }
        public ushort ForVista {
            get {
                ManagementObjectCollection computerSystems = WmiApiMap.GetInstances("SELECT PCSystemType FROM Win32_ComputerSystem");
                if (computerSystems == null) return 0;
                using (computerSystems) {
                    // Only a single computer system is read; any other count falls through to 0.
                    if (computerSystems.Count == 1) {
                        try {
                            foreach (ManagementObject computerSystem in computerSystems) {
                                // If the value is missing or not a ushort, this cast throws, the
                                // empty catch swallows it, and the getter returns 0.
                                ushort PCSystemType = (ushort)computerSystem["PCSystemType"];

                                return PCSystemType;
                            }
                        } catch {
                        }
                    }
                }
                return 0;
            }
        }
        public ushort ForXP {
            get {
                int typeDetected;
                try {
                    ManagementObjectCollection systemEnclosures = WmiApiMap.GetInstances("SELECT ChassisTypes FROM Win32_SystemEnclosure");
                    if (systemEnclosures == null) return 0;
                    typeDetected = 0;
                    using (systemEnclosures) {
                        foreach (ManagementObject systemEnclosure in systemEnclosures) {
                            ushort[] chassisTypes = systemEnclosure.Properties["ChassisTypes"].Value as ushort[];
                            // With several enclosures, the last non-null array wins and only its
                            // first entry counts; an empty array throws and yields 0.
                            if (chassisTypes != null)
                                typeDetected = chassisTypes[0];
                        }
                    }
                    // Chassis types 3, 4, 6 and 7 map to 1; 0, when nothing was read, stays 0; any
                    // other value maps to 2.
                    switch (typeDetected) {
                        case 0:
                            return 0;
                        case 3:
                        case 4:
                        case 6:
                        case 7:
                            return 1;
                        default:
                            return 2;
                    }
                } catch {
                    return 0;
                }
            }
        }
        public ushort PCSystemType {
            get {
                // Any major version other than 6, older or newer, takes the chassis path.
                if (Environment.OSVersion.Version.Major != 6)
                    return ForXP;

                return ForVista;
            }
        }
    }
}
