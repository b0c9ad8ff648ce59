/*
 * Keeps an editable in-memory copy of a theme (its header values, device list and visualizations)
 * on top of the base ThemeManager, which holds the theme file path and the typed ThemeDataset.
 * Loading runs the base file load and then fills the device and visualization collections from
 * that dataset. Saving rebuilds the dataset from those collections, keeping only its reference
 * tables, and writes it as XML with schema. Edits made through the public methods, and events from
 * the visualizations collection, set IsModified, which raises PropertyChanged; a shared flag
 * silences those events during bulk loads. Most errors are caught and shown in a message box only
 * when the constructor was told to show them.
 */
namespace GarriVel.AlienFX.Tools.Classes
{
    using AlienFX.DeviceDiscovery;
    using AlienFX.ModelResources.Domain;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Security.Permissions;
    using System.Windows;
    using System.Windows.Media;
    using GarriVel.Tools;
    using Properties;

    /// <summary>
    /// Editor theme manager class (EditorThemeManagerClass).
    /// </summary>
    public class EditorThemeManagerClass : ThemeManager, INotifyPropertyChanged
    {
        /// <summary>
        /// Owned collections that are cleared and refilled in place rather than replaced, so the
        /// event handlers attached in the constructor stay attached.
        /// </summary>
        private readonly Visualizations visualizations = new Visualizations();
        private readonly Devices devices = new Devices();

        /// <summary>
        /// Backing values for the theme header; they are copied to and from the single Theme row of
        /// the dataset.
        /// </summary>
        private WorkingMode themeMode;
        private int themeTempo;
        private double themeActionDuration;
        private bool isModified;
        /// <summary>
        /// Set to true while collections are filled from the dataset, so the resulting change
        /// events do not mark the theme as modified.
        /// </summary>
        private bool ignoreDataModifiedEvent;
        /// <summary>
        /// Counter for generated names of new themes; it only grows during the life of the
        /// instance, so later new themes continue numbering from the last one used.
        /// </summary>
        private int newThemeNameId;
        /// <summary>
        /// Controls whether caught exceptions are shown to the user or silently turned into a false
        /// or null result.
        /// </summary>
        private readonly bool showMsg;

        #region Public properties

        public int ThemeId { get; private set; }
        public string ThemeName { get; private set; }
        public string ThemeVersion { get; private set; }
        public bool IsNewTheme { get; private set; }
        public bool Empty { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is quick change theme.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is quick change theme; otherwise, <c>false</c>.
        /// </value>
        public bool IsQuickChangeTheme
        {
            get
            {
                return isQuickChangeTheme(this.Theme);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is quick change theme active.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is quick change theme active; otherwise, <c>false</c>.
        /// </value>
        public bool IsQuickChangeThemeActive
        {
            get
            {
                string activeTheme = this.GetActiveTheme();
                // With no active theme the result is false rather than an error.
                return !string.IsNullOrEmpty(activeTheme) ? isQuickChangeTheme(activeTheme) : false;
            }
        }

        public WorkingMode ThemeMode
        {
            get { return themeMode; }
            set
            {
                if (themeMode != value)
                {
                    themeMode = value;
                    // Only a real change marks the theme as modified; assigning the same mode
                    // leaves IsModified untouched.
                    this.IsModified = true;
                }
            }
        }

        public int ThemeTempo
        {
            get { return themeTempo; }
            set
            {
                // Routed through SetThemeTempo so the value is clamped to the model's range and
                // action frame times are recalculated.
                this.SetThemeTempo(value);
            }
        }

        public double ThemeActionDuration
        {
            get { return themeActionDuration; }
            set
            {
                this.SetThemeActionDuration(value);
            }
        }

        /// <summary>
        /// Gets the full name of the active theme.
        /// </summary>
        /// <value>
        /// The full name of the active theme.
        /// </value>
        public string ActiveThemeFullName
        {
            get
            {
                return this.GetActiveTheme();
            }
        }

        public Visualization CurrentVisualization
        {
            get { return visualizations.CurrentVisualization; }
            set { visualizations.CurrentVisualization = value; }
        }

        public bool IsModified
        {
            get
            {
                return this.isModified;
            }
            set
            {
                this.isModified = value;
                // PropertyChanged is raised on every assignment, even when the value does not
                // change.
                this.OnPropertyChanged("IsModified");
            }
        }

        public int ActionsPerZoneAllowed
        {
            // These device-based properties return 0 or an empty string when no device is selected
            // instead of throwing.
            get { return devices.CurrentDevice != null ? devices.CurrentDevice.ActionsPerZone : 0; }
        }

        public int CurrentDeviceID
        {
            get { return devices.CurrentDevice != null ? devices.CurrentDevice.DeviceID : 0; }
        }

        public string CurrentDevicePID
        {
            get { return devices.CurrentDevice != null ? devices.CurrentDevice.PID : "";  }
            // Selects the current device by looking it up by its PID string in the device
            // collection.
            set { devices.CurrentDevice = devices[value]; }
        }
        #endregion

        public EditorThemeManagerClass(AlienFXDeviceRepository devices, bool showMsgToUser)
            : base(devices)
        {
            this.showMsg = showMsgToUser;
            // A freshly built manager holds no theme until LoadTheme or CreateNewTheme succeeds.
            this.Empty = true;

            visualizations.DataModified += new DataModifiedHandler(visualizations_DataModified);
            visualizations.CollectionChanged += new NotifyCollectionChangedEventHandler(visualizations_CollectionChanged);
        }

        #region Themes operations

        public override LoadingThemeResult LoadTheme(string themeFileName)
        {
            // Reset before loading, so a failed load does not leave an older modified state
            // behind.
            this.IsModified = false;
            LoadingThemeResult result = base.LoadTheme(themeFileName);
            bool ok = false;

            // A WrongModel result still loads the data. For example, if the base returns
            // WrongModel and the dataset loads, the caller receives WrongModel; if the dataset
            // does not load, the caller receives Failed.
            if ((result == LoadingThemeResult.AllOk) || (result == LoadingThemeResult.WrongModel))
            {
                ok = this.loadFromDataset(this.themeDS);
            }
            else
            {
                // Any other base result empties the editor state, so no partial data from an
                // earlier theme remains.
                this.Clear();
            }

            this.IsNewTheme = false;

            return ok ? result : LoadingThemeResult.Failed;
        }

        public bool SaveTheme(string filename, string name)
        {
            // An empty name returns false before any state is changed.
            if (filename == "")
            {
                return false;
            }

            bool result = false;

            try
            {
                // The path and name are assigned before the write, so they keep the new values
                // even if saving then fails.
                this.theme = filename;
                this.ThemeName = name;

                // A read-only attribute on an existing file would make the XML write fail, so it
                // is cleared first.
                bool isRResetOnlyFile = File.Exists(this.Theme) && ((File.GetAttributes(this.Theme) & FileAttributes.ReadOnly) != 0);

                if (isRResetOnlyFile)
                {
                    File.SetAttributes(this.Theme, System.IO.FileAttributes.Normal);
                }

                FileIOPermission fp = new FileIOPermission(FileIOPermissionAccess.Write | FileIOPermissionAccess.Append, Path.GetFullPath(this.Theme));

                // Demand checks that callers hold write and append permission for the full path;
                // Assert then stops further stack checks for that permission during the write.
                fp.Demand();
                fp.Assert();

                if (this.prepareThemeDataset())
                {
                    // WriteSchema stores the schema with the data, so a later load gets back the
                    // typed table layout.
                    this.themeDS.WriteXml(this.Theme, System.Data.XmlWriteMode.WriteSchema);
                    // Only a successful write clears the modified and new flags; on failure both
                    // stay as they were.
                    this.IsModified = false;
                    this.IsNewTheme = false;
                    result = true;
                }
            }
            catch (System.Exception ex)
            {
                if (showMsg)
                    MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Rebuilds the dataset from the in-memory objects. It copies the five reference tables,
        /// replaces the dataset with an empty one, merges those tables back, and then writes the
        /// theme row, devices and visualizations again, so rows for removed items disappear.
        /// </summary>
        private bool prepareThemeDataset()
        {
            ThemeDataset.VisualizationTypesDataTable visualizationTypes = (ThemeDataset.VisualizationTypesDataTable)themeDS.VisualizationTypes.Copy();
            ThemeDataset.GroupsDataTable groups = (ThemeDataset.GroupsDataTable)themeDS.Groups.Copy();
            ThemeDataset.LedsDataTable leds = (ThemeDataset.LedsDataTable)themeDS.Leds.Copy();
            ThemeDataset.DeviceTypesDataTable devicesType = (ThemeDataset.DeviceTypesDataTable)themeDS.DeviceTypes.Copy();
            ThemeDataset.ActionTypesDataTable actionsType = (ThemeDataset.ActionTypesDataTable)themeDS.ActionTypes.Copy();

            this.themeDS = new ThemeDataset();

            this.themeDS.VisualizationTypes.Merge(visualizationTypes);
            this.themeDS.Groups.Merge(groups);
            this.themeDS.Leds.Merge(leds);
            this.themeDS.DeviceTypes.Merge(devicesType);
            this.themeDS.ActionTypes.Merge(actionsType);

            return this.copyToDataset(this.themeDS);
        }

        private bool loadFromDataset(ThemeDataset themeDataset)
        {
            bool result = true;
            // Devices are loaded first, before any theme row is read; the flag silences change
            // events for the whole load.
            this.ignoreDataModifiedEvent = true;

            result &= this.devices.LoadFromDataset(themeDataset);

            if (result)
            {
                foreach (ThemeDataset.ThemeRow themeRow in themeDataset.Theme.Rows)
                {
                    // Each theme row overwrites the header fields, so with several rows the last
                    // one read wins, and loading stops at the first row whose visualizations fail.
                    this.ThemeId = themeRow.ThemeID;
                    this.ThemeName = themeRow.Name;
                    this.ThemeVersion = themeRow.Version;
                    this.themeMode = (WorkingMode)themeRow.Mode;
                    this.themeTempo = themeRow.Tempo;
                    this.themeActionDuration = (double)themeRow.ActionDuration;

                    result &= this.visualizations.LoadFromDataset(themeDataset, themeRow.ThemeID);

                    if (!result)
                        break;
                }
            }

            this.ignoreDataModifiedEvent = false;

            // A failed load clears everything, so callers never see half-loaded collections.
            if (!result)
                this.Clear();
            else if (this.Empty)
                this.Empty = false;


            return result;
        }

        private bool copyToDataset(ThemeDataset themeDataset)
        {
            bool result = false;
            try
            {
                // Exactly one theme row is added; the devices and then the visualizations are
                // written under its ThemeID. Any exception leaves the result false.
                ThemeDataset.ThemeRow themeRow = (ThemeDataset.ThemeRow)themeDataset.Theme.NewRow();

                themeRow.ThemeID = this.ThemeId;
                themeRow.Name = this.ThemeName;
                themeRow.Version = this.ThemeVersion;
                themeRow.Mode = (int)this.themeMode;
                themeRow.Tempo = this.themeTempo;
                themeRow.ActionDuration = (decimal)this.themeActionDuration;

                themeDataset.Theme.Rows.Add(themeRow);

                result = this.devices.CopyToDataset(themeDataset);

                result &= this.visualizations.CopyToDataset(themeDataset, themeRow.ThemeID);
            }
            catch (Exception ex)
            {
                if (showMsg)
                    MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return result;
        }

        public void Clear()
        {
            this.theme = "";
            this.ThemeId = 0;
            this.ThemeName = "";
            this.ThemeVersion = "";
            // Tempo returns to the model default, while the mode and the action duration keep
            // their previous values.
            this.themeTempo = this.ModelSettings.DefaultTempo;
            this.IsModified = false;
            this.Empty = true;
            this.IsNewTheme = false;

            this.clearDataStructures();

            // The dataset is replaced with an empty one only if one already exists; it is never
            // created here.
            if (this.themeDS != null)
            {
                this.themeDS = new ThemeDataset();
            }
        }

        private void clearDataStructures()
        {
            this.CurrentVisualization = null;

            if (this.visualizations != null)
            {
                this.visualizations.Clear();
            }

            if (this.devices != null)
            {
                this.devices.Clear();
            }
        }

        /// <summary>
        /// Clamps the tempo to the model's range. For example, with a minimum of 1 and a maximum of
        /// 5, a value of 7 is stored as 5 and a value of 0 as 1.
        /// </summary>
        public void SetThemeTempo(int tempo)
        {
            if (tempo < this.ModelSettings.MinimumTempo)
            {
                this.themeTempo = this.ModelSettings.MinimumTempo;
            }
            else if (tempo > this.ModelSettings.MaximumTempo)
            {
                this.themeTempo = this.ModelSettings.MaximumTempo;
            }
            else
            {
                this.themeTempo = tempo;
            }

            // Needs the dataset to hold at least one Theme row, which holds after a successful
            // load or after CreateNewTheme.
            this.themeDS.Theme[0].Tempo = this.themeTempo;

            this.IsModified = true;

            if (this.visualizations != null)
            {
                foreach (Visualization visualization in this.visualizations)
                {
                    if (visualization.Zones != null)
                    {
                        foreach (Zone zone in visualization.Zones)
                        {
                            if (zone.Actions != null)
                            {
                                // Each zone's action frame times depend on both tempo and action
                                // duration, so a change to either one recalculates every zone that
                                // has actions.
                                zone.Actions.ReCalculateFramesTimes(this.themeTempo, this.themeActionDuration);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the tempo, the duration is stored without any range check.
        /// </summary>
        public void SetThemeActionDuration(double duration)
        {
            this.themeActionDuration = duration;
            this.themeDS.Theme[0].ActionDuration = (decimal)duration;

            this.IsModified = true;

            if (this.visualizations != null)
            {
                foreach (Visualization visualization in this.visualizations)
                {
                    if (visualization.Zones != null)
                    {
                        foreach (Zone zone in visualization.Zones)
                        {
                            if (zone.Actions != null)
                            {
                                zone.Actions.ReCalculateFramesTimes(this.themeTempo, this.themeActionDuration);
                            }
                        }
                    }
                }
            }
        }

        public bool CreateNewTheme(WorkingMode mode, int tempo)
        {
            bool result = false;
            try
            {
                // Order matters: the state is cleared, a base theme is loaded to fill the dataset,
                // and only then can setThemeData write the tempo into the dataset's Theme row.
                Clear();

                result = (this.loadBaseTheme() == LoadingThemeResult.AllOk);

                if (result)
                {
                    this.setThemeData(tempo, mode);
                }
            }
            catch(Exception ex)
            {
                if (showMsg)
                    MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return result;
        }

        private void setThemeData(int tempo, WorkingMode mode)
        {
            // Tries numbered names until no file with that name exists in the documents folder.
            // For example, with the counter at 0 and the file for number 1 already present, it
            // moves on and uses number 2.
            do
            {
                this.ThemeName = string.Format("{0}{1}", Resources.ThemeMenu, ++this.newThemeNameId);

                this.theme = string.Format(@"{0}\{1}.ath", ApplicationSettings.MyDocumentsPath, this.ThemeName);
            }
            while (File.Exists(theme));

            this.SetThemeTempo(tempo);
            this.themeMode = mode;
            // SetThemeTempo marks the theme as modified, so the flag is reset afterwards; a new
            // theme starts out unmodified but flagged as new.
            this.IsModified = false;
            this.IsNewTheme = true;
        }

        private LoadingThemeResult loadBaseTheme()
        {
            LoadingThemeResult result = LoadingThemeResult.Failed;
            // The base class writes a temporary theme file; an empty name means none was made and
            // the result stays Failed.
            string themeFileName = this.createFirstNonUnsupportedDeviceTheme();

            if (themeFileName.Length > 0)
            {
                result = this.LoadTheme(themeFileName);

                // The temporary file is deleted after loading, whether or not the load succeeded,
                // so the new theme has no backing file until it is saved.
                File.Delete(themeFileName);
            }

            return result;
        }

        public bool IsActiveTheme(string themeFileName)
        {
            string activeTheme = this.GetActiveTheme();

            // Compares the two paths without regard to letter case.
            return themeFileName.ToLower() == activeTheme.ToLower();
        }

        public Zones GetDefaultZones(string deviceModel)
        {
            try
            {
                // Returns a copy of the zones of the model's Default visualization for
                // replication. Any exception, such as a missing visualization, gives null.
                return this.visualizations[deviceModel, VisualizationType.Default].Zones.CloneForReplication();
            }
            catch (System.Exception ex)
            {
                if (showMsg)
                    MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return null;
        }

        public void SetPowerStatusColors(System.Windows.Media.Color acColor, System.Windows.Media.Color dcColor)
        {
            foreach (Visualization visu in visualizations)
            {
                visu.SetPowerStatusColors(acColor, dcColor);
            }
        }

        public GroupLeds LoadGroupLed(int groupID)
        {
            GroupLeds groupLeds = new GroupLeds("");
            bool result = groupLeds.LoadFromDataset(themeDS, groupID);

            // A group that fails to load or has no LEDs gives null rather than an empty object.
            return result && !groupLeds.IsEmpty() ? groupLeds : null;
        } 
        #endregion

        #region Devices operations

        public Devices GetDevices()
        {
            return devices;
        }

        public void AddDeviceDataToTheme(Device device)
        {
            // A device whose model is already in the theme is ignored. Failures while adding are
            // shown in a message box.
            bool isDeviceAdded = devices.FirstOrDefault(x => x.Model == device.Model) != null;

            if (isDeviceAdded)
                return;

            try
            {
                // Adds the device's rows to the dataset, then merges the new objects into the
                // in-memory collections.
                this.loadDeviceData(this.themeDS, device.VID, device.PID, null);
                this.reloadThemeFromDS();
            }
            catch (Exception ex)
            {
                GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }
        }

        public void SetCurrentDevice(string model)
        {
            devices.SetCurrentDevice(model);
        }

        private void reloadThemeFromDS()
        {
            ignoreDataModifiedEvent = true;

            // These locals shadow the fields. The helpers below use this., so they check and add
            // against the manager's own collections.
            Devices devices = new Devices();
            bool result = devices.LoadFromDataset(themeDS);

            if (result)
            {
                // Devices are matched by model and visualizations by Id; only missing ones are
                // added, and each addition sets IsModified directly because change events are
                // silenced here.
                devices.ToList().ForEach(addToDevicesIfNotPresent);

                Visualizations visualizations = new Visualizations();

                result &= visualizations.LoadFromDataset(themeDS, this.ThemeId);

                if (result)
                {
                    visualizations.ToList().ForEach(addToVisualizationsIfNotPresent);
                }
            }

            ignoreDataModifiedEvent = false;
        }

        private void addToVisualizationsIfNotPresent(Visualization visualization)
        {
            if (this.visualizations.FirstOrDefault(x => x.Id == visualization.Id) != null)
                return;
            
            this.AddVisualization(visualization);

            this.IsModified = true;
        }

        private void addToDevicesIfNotPresent(Device device)
        {
            if(this.devices[device.Model] != null)
                return;

            this.devices.Add(device);
            this.IsModified = true;
        }

        public void RemoveDeviceFromTheme(Device device)
        {
            // The device ID is looked up by model in the theme's own collection. Its
            // visualizations are copied to a list first, because removing items from the
            // collection while it is being enumerated would invalidate the enumerator.
            int deviceId = devices[device.Model].DeviceID;

            visualizations
                .Where(x => x.DeviceID == deviceId)
                .ToList()
                .ForEach(removeVisualization)
                ;

            this.devices.Remove(device);
            this.IsModified = true;

            // The dataset is rebuilt so that the removed device and its visualizations no longer
            // appear in it.
            this.prepareThemeDataset();
        }

        private void removeVisualization(Visualization item)
        {
            visualizations.Remove(item);
        }

        #endregion

        #region Visualization operations

        public Visualizations GetVisualizationsCopyForModel(string model)
        {
            return this.visualizations.GetVisualizationsCopyForModel(model);
        }

        public int GetNextVisualizationID()
        {
            return this.visualizations.GetNextVisualizationID();
        }

        public void AddVisualization(Visualization visualization)
        {
            this.visualizations.AddVisualization(visualization);
        }

        public void RemoveVisualization(Visualization visualization)
        {
            this.visualizations.Remove(visualization);
        }

        public Visualization GetVisualization(string model, string name)
        {
            return this.visualizations[model, name];
        }

        public Visualization GetVisualization(string model, VisualizationType type)
        {
            return this.visualizations[model, type];
        }

        public bool HasVisualizations()
        {
            return this.visualizations.Count > 0;
        }

        public void RemoveAdvancedSettings()
        {
            for (int i = 0; i < this.visualizations.Count; i++)
            {
                Visualization visualization = this.visualizations[i];

                switch (visualization.Type)
                {
                    // Power-status visualizations are left unchanged.
                    case VisualizationType.ACFullyCharge:
                    case VisualizationType.ACCharging:
                    case VisualizationType.DCSleep:
                    case VisualizationType.DCWorking:
                    case VisualizationType.DCLowBattery:
                        break;

                    case VisualizationType.Default:
                        foreach (Zone zone in visualization.Zones)
                        {
                            if (zone.FirstAction == null)
                                continue;

                            // Keeps only the first action of each zone that has one, sets it to a
                            // short duration and makes the zone loop.
                            while (zone.Actions.Count > 1)
                                zone.Actions.RemoveAt(1);

                            zone.Actions[0].Duration = DurationEnum.Short;
                            zone.Loop = true;
                        }
                        break;

                    case VisualizationType.NewEmail:
                        foreach (Zone zone in visualization.Zones)
                        {
                            // New-email zones lose all their actions and stop looping.
                            zone.Actions.Clear();
                            zone.Loop = false;
                        }
                        break;

                    case VisualizationType.Application:
                        this.visualizations.Remove(visualization);
                        // Removing an item shifts the later items down by one, so the index is
                        // decremented to avoid skipping one. For example, after removing the item
                        // at index 2 of 4, the item that was at 3 is now at 2 and is checked next.
                        i--;
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion

        private bool isQuickChangeTheme(string themeFullName)
        {
            // Compares only the file name without its extension against the resource name,
            // ignoring case; an empty or null path is never a quick change theme.
            return !string.IsNullOrEmpty(themeFullName) ? string.Compare(Path.GetFileNameWithoutExtension(themeFullName), Resources.QuickChange, true) == 0 : false;
        }

        #region Events handling

        private void visualizations_DataModified(bool force)
        {
            // A forced notification marks the theme as modified even while loading has silenced
            // the events.
            if (!ignoreDataModifiedEvent || force)
            {
                IsModified = true;
            }
        }

        private void visualizations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Collection changes have no force option, so they are always ignored while the flag
            // is set.
            if (!ignoreDataModifiedEvent)
            {
                IsModified = true;
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
