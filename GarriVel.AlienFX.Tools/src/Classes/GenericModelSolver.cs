/*
 * Resolves the model name to report for a device. It falls back to Generic when the device's
 * resource DLL is missing, and to Unsupported when there is no device. One overload handles
 * AlienFX communication devices and the other handles Master IO board devices; for the latter,
 * only third-party devices are checked against a DLL on disk.
 */
using GarriVel.AlienFX.ModelResources.Domain;
using GarriVel.CommandCenter.Tools.ThirdPartySupport;
using System.IO;
using GarriVel.MasterIOBoard.Communication;
using System.Windows;

namespace GarriVel.AlienFX.Tools.Classes
{
    public static class GenericModelSolver
    {
        public static string GetModel(GarriVel.AlienFX.Communication.AlienFXCapableDevice device)
        {
            // A null device reports the Unsupported model rather than throwing.
            if (device == null) return DeviceModels.Unsupported.ToString(); 
            var genericDevice = device as GarriVel.AlienFX.Communication.GenericDevice;
            if (genericDevice != null) 
            {
                // A generic device whose resource DLL is not on disk reports Generic instead of
                // its own model.
                var file_not_present = !File.Exists(genericDevice.ResourceDLL);
                if (file_not_present) return DeviceModels.Generic.ToString();
            }
            return device.Model;  
        }

        public static string GetModel(Device device)
        {
            if (device == null) return DeviceModels.Unsupported.ToString();
            // Only third-party devices depend on an external resource DLL, so every other device
            // type reports its own model directly.
            if (device.DeviceTypeID != DeviceType.THIRD_PARTY_DEVICE)
            {
                return device.Model;
            }
            
            string dllName = ThirdPartyDeviceHelper.GetDLLNameFor(device.VID, device.PID, "ResourceDLL");
            if (File.Exists(dllName))
                return device.Model;
            else
                return DeviceModels.Generic.ToString();
        }
    }
}
