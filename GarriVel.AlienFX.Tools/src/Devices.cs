/*
 * Observable list of devices with case-insensitive lookup by model and a current-device selection
 * that points at an instance held in the list. Devices are filled from a theme dataset and written
 * back to it, with each device handling its own rows.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GarriVel.Tools;
using GarriVel.AlienFX.Tools.Properties;

namespace GarriVel.AlienFX.Tools
{
    public class Devices : ObservableCollection<Device>
    {
        private Device currentDevice;

        public Device CurrentDevice
        {
            get { return currentDevice; }
            set 
            { 
                // Cleared first, so assigning a device whose model is not in the list leaves no
                // current device. A match is replaced by the list's own instance.
                currentDevice = null;
                if(value == null) return;
                var device = this[value.Model];
                if (device != null)
                {
                    currentDevice = device;
                }
            }
        }

        public Device this[int index]
        {
            // Returns null instead of throwing when the index is past the end.
            get { return (Items != null && Items.Count > index) ? base[index] : null; }
        }

        public Device this[string model]
        {
            // Compares lowercased model strings, so "M17X" and "m17x" match; returns null when
            // nothing matches.
            get { return this.FirstOrDefault(x => x.Model.ToLower() == model.ToLower()); }
        }

        public event DataModifiedHandler DataModified;
        /// <summary>
        /// Loading stops at the first device that fails, and devices added before it stay in the
        /// list, and false is returned. Afterwards the device matching the first dataset row becomes
        /// current. Exceptions are shown in a message box and return false.
        /// </summary>
        public bool LoadFromDataset(ThemeDataset themeDataset)
        {
            var result = true;

            try
            {
                foreach (ThemeDataset.DevicesRow row in themeDataset.Devices)
                {
                    var newDevice = new Device();
                    result &= newDevice.LoadFromDataset(themeDataset, row.DeviceID);
                    if (!result) break;

                    this.Add(newDevice);
                }

                if(Count > 0)
                {
                    var row = themeDataset.Devices.Rows[0] as ThemeDataset.DevicesRow;
                    currentDevice = this[row.Model];
                }
            }
            catch (Exception e)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), e.Message);
                result = false;
            }

            return result;
        }

        public bool CopyToDataset(ThemeDataset themeDataset)
        {
            bool result = true;

            try
            {
                foreach (var device in this)
                {
                    // Stops at the first device whose copy fails; devices copied before it remain
                    // in the dataset.
                    result &= device.CopyToDataset(themeDataset);
                    if (!result) break;
                }
            }
            catch (Exception e)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), e.Message);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Unlike the CurrentDevice setter, an unknown model leaves the previous current device in
        /// place.
        /// </summary>
        public void SetCurrentDevice(string model)
        {
            var device = this[model];
            if(device == null) return;
            currentDevice = device;
        }
    }
}
