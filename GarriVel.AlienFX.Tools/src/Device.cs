/*
 * Holds one lighting device's descriptive data, copies it into or loads it from the Devices table
 * of a theme dataset, and notifies bindings when its presence status changes. The constructors
 * fill every descriptive field except DeviceID, which only LoadFromDataset sets, so a device built
 * by a constructor is written with DeviceID 0. Both dataset methods show any exception in a
 * message box titled with the upper-cased product name and return false instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools
{
    public class Device : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for PresenceStatus; the nine-argument constructor writes it directly, so
        /// no change event fires during construction.
        /// </summary>
        private DevicesPresenceStatus presenceStatus;

        public int DeviceID { get; private set; }

        public string Description { get; private set; }

        public DeviceType DeviceTypeID { get; private set; }

        public string VID { get; private set; }

        public string PID { get; private set; }

        public string Model { get; private set; }

        public string CompatibleSystems { get; private set; }

        public int ActionsPerZone { get; private set; }

        /// <summary>
        /// Settable from outside, but changing it raises no PropertyChanged.
        /// </summary>
        public BitmapImage Thumbnail { get; set; }

        public Device()
        {
        }

        public Device(string description, DeviceType deviceTypeID, string vid, string pid, string model, string compatibleSystems, int actionsPerZone)
        {
            Description = description;
            DeviceTypeID = deviceTypeID;
            VID = vid;
            PID = pid;
            Model = model;
            CompatibleSystems = compatibleSystems;
            ActionsPerZone = actionsPerZone;
        }

        public Device(string description, DeviceType deviceTypeID, string vid, string pid, string model, string compatibleSystems, int actionsPerZone, BitmapImage thumb, DevicesPresenceStatus status) 
            : this(description, deviceTypeID, vid, pid, model, compatibleSystems, actionsPerZone)
        {
            Thumbnail = thumb;
            presenceStatus = status;
        }

        public bool CopyToDataset(ThemeDataset themeDataset)
        {
            bool result = false;
            try
            {
                // NewRow only creates a detached row; it joins the table once Rows.Add runs, so a
                // failure in the assignments leaves the table unchanged.
                var row = (ThemeDataset.DevicesRow) themeDataset.Devices.NewRow();
                row.DeviceID = DeviceID;
                row.Description = Description;
                row.DeviceTypeID = (int)DeviceTypeID;
                row.VID = VID;
                row.PID = PID;
                row.Model = Model;
                row.CompatibleSystem = CompatibleSystems;
                row.ActionsPerZones = ActionsPerZone;
                themeDataset.Devices.Rows.Add(row);
                result = true;
            }
            catch (Exception exc)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), exc.Message);
            }
            return result;
        }

        public bool LoadFromDataset(ThemeDataset themeDataset, int deviceID)
        {
            bool result = false;
            try
            {
                // For example, deviceID 7 gives the filter DeviceID = '7'.
                string filterCriteria = string.Format("DeviceID = '{0}'", deviceID);
                var rows = (ThemeDataset.DevicesRow[])themeDataset.Devices.Select(filterCriteria, "DeviceID ASC");
                // Both zero matches and duplicate rows for the ID count as failure and leave the
                // properties unchanged.
                if (rows == null || rows.Length != 1) return false;
                
                DeviceID = rows[0].DeviceID;
                Description = rows[0].Description;
                DeviceTypeID = (DeviceType)rows[0].DeviceTypeID;
                // An empty or null VID falls back to "187C"; the other fields are copied as
                // stored.
                VID = string.IsNullOrEmpty(rows[0].VID) ? "187C" : rows[0].VID;
                PID = rows[0].PID;
                Model = rows[0].Model;
                CompatibleSystems = rows[0].CompatibleSystem;
                ActionsPerZone = rows[0].ActionsPerZones;
                result = true;
            }
            catch (Exception exc)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), exc.Message);
            }
            return result;
        }

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached.
        /// </summary>
        protected void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        public DevicesPresenceStatus PresenceStatus
        {
            get { return presenceStatus; }
            set
            {
                // Setting the same status again returns early, so bindings are notified only on a
                // real change.
                if (value == presenceStatus) return;
                presenceStatus = value;
                OnPropertyChanged("PresenceStatus");
            }
        }
    }
}
