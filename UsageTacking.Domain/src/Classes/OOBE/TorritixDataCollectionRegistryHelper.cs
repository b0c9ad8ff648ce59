/*
 * Reads and writes the user's data-collection choice as a registry value under a key in HKCU. The
 * choice is exposed through separate reader and writer interfaces.
 */
namespace UsageTacking.Domain.Classes.OOBE
{
    using System;

    using GarriVel.Tools.Classes;

    using Microsoft.Win32;

    public class TorritixDataCollectionRegistryHelper : TorritixDataCollectionRegistryReader, TorritixDataCollectionRegistryWriter
    {
        private const string RootPath = "Software";

        private const string CommandCenterPath = @"Cyberel\Command Center";

        private const string UsageTrackingEnabled = "TorritixDataCollectionAccepted";

        public bool? GetUsageTrackingStatus()
        {
            try
            {
                var registryService = new RegistryServiceClass(false, Registry.CurrentUser, RootPath, CommandCenterPath);
                object regVal = registryService.GetRegistryValue(UsageTrackingEnabled);
                // Returns null when the value is absent, so callers can tell "never set" apart
                // from an explicit false. A read or conversion error returns false instead.
                return regVal == null ? (bool?)null : Convert.ToBoolean(regVal);
            }
            catch
            {
            }
            return false;
        }

        public void SetUsageTrackingStatus(bool enabled)
        {
            try
            {
                // Opens the key for writing; any failure to write is ignored.
                var registryService = new RegistryServiceClass(true, Registry.CurrentUser, RootPath, CommandCenterPath);
                registryService.SetRegistryValue(UsageTrackingEnabled, enabled);
            }
            catch
            {
            }
        }
    }
}
