/*
 * Interfaces over WMI queries, the PC system type, registry values and application resources.
 */
using System;
using System.Management;

namespace GarriVel.Tools
{
    public interface WmiAPI
    {
        ManagementObjectCollection GetInstances(String query);
        ManagementObjectCollection GetInstances(String query, String wmiRoot);
    }

    /// <summary>
    /// 1 desktop, 2 mobile, 0 when the type could not be read.
    /// </summary>
    public interface PCSystemTypeReader
    {
        ushort PCSystemType { get; }
    }

    public interface RegistryService
    {
        object GetRegistryValue(string valueName);
        /// <summary>
        /// RegistryServiceClass returns defaultValue both when the key is missing and when the
        /// value is missing; the one-argument overload passes null.
        /// </summary>
        object GetRegistryValue(string valueName, object defaultValue);
        void SetRegistryValue(string valueName, object value);
    }

    public interface AppResources
    {
        bool ExistsResourceStream(string uri);
    }
}
