/*
 * Runs a WMI query and returns its results, or null when there are none or the query throws, so
 * callers test for null instead of catching. The one-argument overload searches the default
 * namespace.
 */
using System;
using System.Management;

namespace GarriVel.Tools.Classes {
    public class WmiAPIMap : WmiAPI {
        public ManagementObjectCollection GetInstances(String query) {
            return GetInstances(query, null);
        }
        public ManagementObjectCollection GetInstances(String query, String wmiRoot) {
            ManagementObjectSearcher managementObjectSearcher;
            ManagementObjectCollection managementObjectCollection;
            try {
                if (wmiRoot != null)
                    managementObjectSearcher = new ManagementObjectSearcher(wmiRoot, query);
                else
                    managementObjectSearcher = new ManagementObjectSearcher(query);

                managementObjectCollection = managementObjectSearcher.Get();
                managementObjectSearcher.Dispose();
                // An empty result is disposed here, so callers own and dispose only non-null
                // collections.
                if (managementObjectCollection.Count == 0)
                {
                    managementObjectCollection.Dispose();
                    return null;
                }

                return managementObjectCollection;
            } catch {
                return null;
            }

        }
    }
}
