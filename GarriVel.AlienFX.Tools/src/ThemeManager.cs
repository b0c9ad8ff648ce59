/*
 * Keeps track of the active lighting theme file, checks it against the connected AlienFX devices,
 * and loads it into a ThemeDataset that the tempo, duration, mode and enumeration accessors read
 * from. The active theme's path is kept in the current user's registry. When that entry is
 * missing, points to a file that no longer exists, or names an unusable theme, a replacement theme
 * is generated. The replacement is built from the first supported device, has every other device
 * merged into it, and is copied into the documents folder before being registered. SetDevices must
 * run before any load, because validation, generation and ModelSettings all depend on the device
 * repository.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using GarriVel.AlienFX.Communication;
using GarriVel.AlienFX.ModelResources.Domain;
using GarriVel.AlienFX.Tools.Classes;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.AlienFX.Tools
{
    public class ThemeManager : IEnumerable
    {
        /// <summary>
        /// Base name of the generated theme file; createUserDefaultActiveTheme adds ".ath" to it.
        /// </summary>
        protected const string DefaultThemeName = "Cyberel";
        public const double DEFAULT_ACTION_DURATION = 3d;

        /// <summary>
        /// Null until the first successful LoadTheme, and replaced with a new instance on every
        /// load; the accessors below fall back to defaults while it is null or has no Theme row.
        /// </summary>
        protected ThemeDataset themeDS;
        protected AlienFXDeviceRepository devicesRepository;
        /// <summary>
        /// Created by the first SetDevices call; later SetDevices calls reload it in place, so
        /// references that callers already hold stay current.
        /// </summary>
        public ModelSettings ModelSettings;

        /// <summary>
        /// Full path of the loaded theme file
        /// </summary>
        public string Theme
        {
            get { return theme; }
        }

        /// <summary>
        /// Empty until a theme loads; a failed validation leaves the previous path in place, but an
        /// exception during loading resets it to empty.
        /// </summary>
        protected string theme = "";

        public ThemeManager(AlienFXDeviceRepository devices)
        {
            SetDevices(devices);
        }

        /// <summary>
        /// Load the theme stored as active in the registry
        /// </summary>
        public LoadingThemeResult LoadActiveTheme()
        {
            // GetActiveTheme may already regenerate the default theme here, and LoadTheme calls it
            // again to decide whether the file it was given is the active one.
            return LoadTheme(GetActiveTheme());
        }

        /// <summary>
        /// Validate and load the given theme file
        /// </summary>
        /// <param name="themeFileName">Full path of the theme file</param>
        public virtual LoadingThemeResult LoadTheme(string themeFileName)
        {
            // A null name throws at Length and ends in the catch block, giving Failed with the
            // Theme path cleared.
            LoadingThemeResult result = LoadingThemeResult.Failed;
            try
            {
                if (themeFileName.Length > 0)
                {
                    result = IsValidTheme(themeFileName);
                    // Failed short-circuits the ALX check, so needToBeReplacedByALX only reads
                    // files that IsValidTheme has already parsed.
                    if (result == LoadingThemeResult.Failed || needToBeReplacedByALX(themeFileName))
                    {
                        // Only the active theme is regenerated; any other unusable file keeps its
                        // result, so an ALX-replaceable file that is not active still loads with
                        // AllOk or WrongModel.
                        if (themeFileName == GetActiveTheme() && createUserDefaultActiveTheme())
                        {
                            // The regenerated theme is the one loaded, under its own name.
                            themeFileName = GetActiveTheme();
                            result = LoadingThemeResult.AllOk;
                        }
                    }

                    switch (result)
                    {
                        // The previously loaded theme and its dataset stay untouched on this path.
                        case LoadingThemeResult.Failed:
                            LogManager.Log(LogLevel.Fail, "LoadTheme", "There was an error opening the theme.");
                            break;
                        case LoadingThemeResult.AllOk:
                        case LoadingThemeResult.WrongModel:
                            // A WrongModel theme is still loaded and becomes the current theme;
                            // only the log level differs.
                            theme = themeFileName;
                            ReadData();
                            if (result == LoadingThemeResult.WrongModel)
                                LogManager.Log(LogLevel.Fail, "LoadTheme", "Wrong model.");
                            else
                                LogManager.Log(LogLevel.Info, "LoadTheme", Theme);
                            break;
                    }
                }
                else
                {
                    LogManager.Log(LogLevel.Fail, "LoadTheme", "Empty file name.");
                }
            }
            catch (Exception ex)
            {
                LogManager.Log(LogLevel.Fail, "LoadTheme", ex.Message);
                theme = "";
                result = LoadingThemeResult.Failed;
            }
            return result;
        }

        private void ReadData()
        {
            // A fresh dataset on every load keeps rows from the previous theme out of the new one.
            CreateThemeDataset();
            ReadXML();
        }

        /// <summary>
        /// Get the active theme from the registry, creating a default one when it is missing
        /// </summary>
        protected string GetActiveTheme()
        {
            string activeTheme = "";
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Cyberel\\Cyberel AlienFX\\ActiveTheme", false);
                // A missing key leaves activeTheme empty; a missing "Theme" value makes it null,
                // and File.Exists then returns false for it as well.
                if (key != null)
                {
                    activeTheme = (string)key.GetValue("Theme");
                    key.Close();
                }

                if (key == null || !File.Exists(activeTheme))
                {
                    // Regeneration writes the new path to the registry, so the key is read again
                    // instead of using a return value.
                    if (createUserDefaultActiveTheme())
                    {
                        key = Registry.CurrentUser.OpenSubKey("Software\\Cyberel\\Cyberel AlienFX\\ActiveTheme", false);
                        if (key != null)
                        {
                            activeTheme = (string)key.GetValue("Theme");
                            key.Close();
                        }
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            catch
            {
                // Any registry or file error is reported as "no active theme" rather than thrown.
                activeTheme = "";
            }
            return activeTheme;
        }

        protected string GetDefaultActiveTheme()
        {
            // Takes the first two letters of the UI culture name, so "en-US" gives "en"; the path
            // is returned only if that language folder has the theme file.
            string language = CultureInfo.CurrentUICulture.Name.Substring(0, 2);
            string path = string.Format("{0}\\Themes\\{1}\\Cyberel.ath", ApplicationSettings.StartupPath, language);
            if (!File.Exists(path))
                return "";
            return path;
        }

        protected bool createUserDefaultActiveTheme()
        {
            // Backs up any existing file with the same name and leaves the new one writable.
            return createUserDefaultActiveTheme(ApplicationSettings.DefaultColor, DefaultThemeName, true, false);
        }

        /// <summary>
        /// Generate a theme for the connected devices and set it as the active theme
        /// </summary>
        protected bool createUserDefaultActiveTheme(string color, string themeName, bool backupTheme, bool readOnlyTheme)
        {
            try
            {
                // An empty path means no temporary theme could be generated, which stops the
                // process before any file or registry change.
                string tempThemeFile = createFirstNonUnsupportedDeviceTheme(color);
                if (tempThemeFile.Length == 0)
                    return false;

                mergeSecondaryDevices(tempThemeFile, color);
                string userTheme = createATHFile(tempThemeFile, themeName + ".ath", backupTheme,
                                                 readOnlyTheme ? FileAttributes.ReadOnly : FileAttributes.Normal);
                // The registry is written last, so the active entry only ever points at a file
                // that was fully built and copied.
                return setRegistryKey(userTheme);
            }
            catch (Exception ex)
            {
                // Errors are shown to the user in a message box and reported as false instead of
                // being rethrown.
                GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }
            return false;
        }

        protected string createFirstNonUnsupportedDeviceTheme()
        {
            return createFirstNonUnsupportedDeviceTheme(ApplicationSettings.DefaultColor);
        }

        protected string createFirstNonUnsupportedDeviceTheme(string color)
        {
            // Without a usable device, the theme is generated for the enum's zero value.
            DeviceModels model = default(DeviceModels);
            AlienFXCapableDevice device = getFirstValidDevice();
            if (device != null)
                model = (DeviceModels)Enum.Parse(typeof(DeviceModels), device.Model);

            string language = getLanguageString();
            return ThemeGeneratorHelper.GenerateTemporalSystemLedsFile(model, color, language);
        }

        private string getLanguageString()
        {
            string language = CultureInfo.CurrentUICulture.Name.Substring(0, 2).ToLower();
            // Chinese keeps the full lower-cased culture name, so "zh-CN" gives "zh-cn" while
            // "en-US" gives just "en".
            if (language == "zh")
                language = CultureInfo.CurrentUICulture.Name.ToLower();
            return language;
        }

        private AlienFXCapableDevice getFirstValidDevice()
        {
            AlienFXCapableDevice device = devicesRepository.MainDevice;
            // With no main device the result is null even if other devices are connected.
            if (device == null)
                return null;

            if (!ModelValidator.IsSupported(device.Model))
                device = devicesRepository.AllDevices.Find(x => ModelValidator.IsSupported(x.Model));

            return device;
        }

        private bool setRegistryKey(string userDefaultTheme)
        {
            // The path is created under a writable Software key and then reopened, because the key
            // that CreateSubKey returns is closed straight away.
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software", true);
            if (key != null)
            {
                key.CreateSubKey("Cyberel\\Cyberel AlienFX\\ActiveTheme").Close();
                key.Close();
                key = Registry.CurrentUser.OpenSubKey("Software\\Cyberel\\Cyberel AlienFX\\ActiveTheme", true);
            }
            if (key == null)
                return false;

            key.SetValue("Theme", userDefaultTheme);
            key.Close();
            return true;
        }

        private string createATHFile(string defaultThemeFileName, string themeFileName, bool backupTheme, FileAttributes fileAttributes)
        {
            string folder = ApplicationSettings.MyDocumentsPath;
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            string destPath = folder + "\\" + themeFileName;
            if (File.Exists(destPath))
            {
                // Clearing the attributes first lets a read-only previous theme be deleted or
                // moved.
                File.SetAttributes(destPath, FileAttributes.Normal);
                if (!backupTheme)
                    File.Delete(destPath);
                else
                    File.Move(destPath, getNextDestPath(destPath));
            }

            // The temporary file is copied and then deleted, so after this call only the
            // documents-folder copy exists.
            File.Copy(defaultThemeFileName, destPath, true);
            File.Delete(defaultThemeFileName);
            // Attributes are applied last so that a read-only theme does not block the copy above.
            File.SetAttributes(destPath, fileAttributes);
            return destPath;
        }

        private string getNextDestPath(string fileName)
        {
            int index = 1;
            // "Cyberel.ath" becomes "Cyberel_old.ath". If that exists, the next names tried are
            // "Cyberel_old1.ath", "Cyberel_old2.ath", and so on.
            string path = fileName.Replace(".ath", "_old.ath");
            while (File.Exists(path))
                path = fileName.Replace(".ath", string.Format("_old{0}.ath", index++));
            return path;
        }

        private void mergeSecondaryDevices(string defaultThemeFileName, string color = null)
        {
            // With no connected devices, the temporary file is left exactly as generated.
            if (devicesRepository.AllDevices.Count == 0)
                return;

            ThemeDataset tempDS = new ThemeDataset();
            tempDS.ReadXml(defaultThemeFileName, XmlReadMode.ReadSchema);

            List<AlienFXCapableDevice> secondaryDevices =
                devicesRepository.AllDevices.FindAll(device => !ReferenceEquals(device, devicesRepository.MainDevice));
            secondaryDevices.ForEach(device => loadDeviceData(tempDS, device, color));

            // The merged data replaces the temporary file that createATHFile copies next.
            tempDS.WriteXml(defaultThemeFileName, XmlWriteMode.WriteSchema);
        }

        private bool deviceWasAdded(ThemeDataset ds, string model)
        {
            foreach (ThemeDataset.DevicesRow row in ds.Devices.Rows)
            {
                // Matches model names exactly, including case.
                if (row.Model == model)
                    return true;
            }
            return false;
        }

        protected void loadDeviceData(ThemeDataset ds, string vid, string pid, string color = null)
        {
            // Takes the first device matching both the vendor and product id; if none matches, the
            // dataset is left unchanged.
            AlienFXCapableDevice device = devicesRepository.AllDevices.Find(x => x.VendorId == vid && x.ProductId == pid);
            if (device == null)
                return;
            loadDeviceData(ds, device, color);
        }

        private void loadDeviceData(ThemeDataset ds, AlienFXCapableDevice device, string color = null)
        {
            string tempFile;
            string language = getLanguageString();

            if (device.DeviceType != DeviceType.Generic)
            {
                // For non-generic devices the model must parse as DeviceModels, otherwise
                // Enum.Parse throws to the caller.
                DeviceModels model = (DeviceModels)Enum.Parse(typeof(DeviceModels), device.Model);
                // Unsupported models and models that already have a Devices row are skipped, so
                // two devices of the same model add only one set of rows.
                if (!ModelValidator.IsSupported(model.ToString()) || deviceWasAdded(ds, model.ToString()))
                    return;
                tempFile = ThemeGeneratorHelper.GenerateTemporalSystemLedsFile(model, color ?? ApplicationSettings.DefaultColor, language);
            }
            else
            {
                // Generic devices are generated from the device object itself and are not checked
                // for duplicates.
                tempFile = ThemeGeneratorHelper.GenerateTemporalSystemLedsFile(device, color ?? ApplicationSettings.DefaultColor, language);
            }

            if (string.IsNullOrEmpty(tempFile))
                return;

            ThemeDataset deviceDS = new ThemeDataset();
            deviceDS.ReadXml(tempFile, XmlReadMode.ReadSchema);
            // The temporary file is deleted once it has been read, because only the in-memory rows
            // are needed for the merge.
            File.Delete(tempFile);

            ThemeDatasetMergeHelper mergeHelper = new ThemeDatasetMergeHelper();
            mergeHelper.Merge(ds, deviceDS);
        }

        protected void CreateThemeDataset()
        {
            themeDS = new ThemeDataset();
        }

        public IEnumerator GetEnumerator()
        {
            foreach (ThemeDataset.VisualizationsRow row in themeDS.Visualizations)
            {
                VisualizationItem visualItem = null;
                // A null row still yields an item, as null, so the sequence keeps one entry per
                // visualization row.
                if (row != null)
                    visualItem = new VisualizationItem(row, row.DevicesRow.PID);
                yield return visualItem;
            }
        }

        public int GetThemeTempo()
        {
            if (themeDS == null || themeDS.Theme.Rows.Count == 0)
                return ModelSettings.DefaultTempo;

            // Only the first Theme row is used, clamped to the model's range; for example, with a
            // range of 1 to 10, a stored 15 comes back as 10 and a stored 0 as 1.
            int tempo = themeDS.Theme[0].Tempo;
            if (tempo < ModelSettings.MinimumTempo)
                tempo = ModelSettings.MinimumTempo;
            else if (tempo > ModelSettings.MaximumTempo)
                tempo = ModelSettings.MaximumTempo;
            return tempo;
        }

        public double GetThemeActionDuration()
        {
            if (themeDS != null && themeDS.Theme.Rows.Count != 0)
                return (double)themeDS.Theme[0].ActionDuration;
            return DEFAULT_ACTION_DURATION;
        }

        public WorkingMode GetThemeMode()
        {
            if (themeDS == null || themeDS.Theme.Rows.Count == 0)
                return WorkingMode.Basic;
            // The stored integer is cast without a range check.
            return (WorkingMode)themeDS.Theme[0].Mode;
        }

        protected virtual void ReadXML()
        {
            // Reads the file at Theme, so InternalRenameTheme changes which file the next read
            // uses.
            themeDS.Clear();
            themeDS.ReadXml(Theme, XmlReadMode.ReadSchema);
        }

        /// <summary>
        /// Check whether the theme file fits the connected devices
        /// </summary>
        public LoadingThemeResult IsValidTheme(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    ThemeDataset tempDS = new ThemeDataset();
                    tempDS.ReadXml(fileName, XmlReadMode.ReadSchema);
                    // A file is valid only with exactly one Theme row; anything else falls through
                    // to Failed.
                    if (tempDS.Theme.Count == 1)
                    {
                        if (containsMainDevice(tempDS))
                            return LoadingThemeResult.AllOk;
                        if (containsCompatibleDevice(tempDS))
                            return LoadingThemeResult.AllOk;
                        // A theme for a known model that is not connected gives WrongModel; with
                        // no Devices rows, the index throws and the catch gives Failed.
                        if (Enum.IsDefined(typeof(DeviceModels), tempDS.Devices[0].Model))
                            return LoadingThemeResult.WrongModel;
                    }
                }
            }
            catch
            {
            }
            return LoadingThemeResult.Failed;
        }

        private bool needToBeReplacedByALX(string fileName)
        {
            // Applies only when the model settings ask for it and a chassis device is connected.
            if (!ModelSettings.NeedToCheckForALXModel || devicesRepository.ChassisDevice == null)
                return false;

            ThemeDataset tempDS = new ThemeDataset();
            tempDS.ReadXml(fileName, XmlReadMode.ReadSchema);
            // The file needs replacing when a row with DeviceTypeID 1 has a model that, with "alx"
            // added, equals the chassis model, ignoring case; for example, row "X" against chassis
            // "XALX".
            return tempDS.Devices.Rows.Cast<ThemeDataset.DevicesRow>().Any(row =>
                row.DeviceTypeID == 1 &&
                devicesRepository.ChassisDevice.Model.ToLower() == row.Model.ToLower() + "alx");
        }

        private bool containsMainDevice(ThemeDataset tempDS)
        {
            foreach (ThemeDataset.DevicesRow row in tempDS.Devices.Rows)
            {
                string model = row.Model.ToLower();
                // With no devices connected, a theme for the enum's zero-value model counts as a
                // match.
                if (devicesRepository.AllDevices.Count == 0 && model == default(DeviceModels).ToString().ToLower())
                    return true;
                // Any connected device whose model matches, ignoring case, is enough; it does not
                // have to be the main device.
                if (devicesRepository.AllDevices.Find(device => device.Model.ToLower() == model) != null)
                    return true;
            }
            return false;
        }

        private bool containsCompatibleDevice(ThemeDataset tempDS)
        {
            foreach (ThemeDataset.DevicesRow row in tempDS.Devices.Rows)
            {
                // CompatibleSystem is a comma-separated list, so "A,B" is checked as "a" and then
                // "b"; the parts are not trimmed.
                List<string> compatibleModels = new List<string>(row.CompatibleSystem.Split(new char[] { ',' }));
                foreach (string compatibleModel in compatibleModels)
                {
                    string model = compatibleModel.ToLower();
                    if (devicesRepository.AllDevices.Find(device => device.Model.ToLower() == model) != null)
                        return true;
                }
            }
            return false;
        }

        public void SetDevices(AlienFXDeviceRepository devices)
        {
            devicesRepository = devices;
            if (ModelSettings == null)
            {
                // The model is resolved from the main device, which may be null here.
                ModelSettings = new ModelSettings(GenericModelSolver.GetModel(devicesRepository.MainDevice));
                return;
            }
            ModelSettings.ReadModelDataFor(GenericModelSolver.GetModel(devicesRepository.MainDevice));
        }

        public void InternalRenameTheme(string file)
        {
            // Only the path changes; the loaded dataset is not reread.
            theme = file;
        }

        public bool SetCurrentThemeAsActive()
        {
            return SetThemeAsActive(Theme);
        }

        /// <summary>
        /// Store the given theme file as the active theme in the registry
        /// </summary>
        public bool SetThemeAsActive(string fileName)
        {
            bool result = false;
            try
            {
                // The key is created only when it cannot be opened, and each failure to open a key
                // returns false.
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Cyberel\\Cyberel AlienFX\\ActiveTheme\\", true);
                if (key == null)
                {
                    key = Registry.CurrentUser.OpenSubKey("Software", true);
                    if (key == null)
                        return false;
                    key.CreateSubKey("Cyberel\\Cyberel AlienFX\\ActiveTheme\\").Close();
                    key.Close();
                    key = Registry.CurrentUser.OpenSubKey("Software\\Cyberel\\Cyberel AlienFX\\ActiveTheme\\", true);
                    if (key == null)
                        return false;
                }
                key.SetValue("Theme", fileName);
                key.Close();
                result = true;
            }
            catch (Exception ex)
            {
                // As with theme generation, errors go to a message box and the method returns
                // false.
                GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Write the chassis zone colors so other modules can read them
        /// </summary>
        public void WriteColorsToRegistryforExternalModules()
        {
            // Does nothing until a theme has been loaded and a chassis device is known.
            if (themeDS == null)
                return;
            if (devicesRepository == null || devicesRepository.ChassisDevice == null)
                return;

            // Uses the first visualization of type 1 that belongs to the chassis model.
            ThemeDataset.VisualizationsRow visualization = themeDS.Visualizations.FirstOrDefault(x =>
                x.VisualizationTypeID == 1 && x.DevicesRow.Model == devicesRepository.ChassisDevice.Model);
            if (visualization == null)
                return;

            try
            {
                List<KeyValuePair<string, string>> groupColors = new List<KeyValuePair<string, string>>();
                foreach (ThemeDataset.ZonesRow zone in visualization.GetZonesRows())
                {
                    // Used for zones that have no actions; otherwise the zone takes the first
                    // action's Color1.
                    string color = "#FF000000";
                    ThemeDataset.ActionsRow[] actions = zone.GetActionsRows();
                    if (actions != null && actions.Length > 0)
                        color = actions[0].Color1;

                    // Every group linked to the zone gets the zone's color, so a group linked to
                    // several zones appears once for each of them.
                    groupColors.AddRange(zone.GetZonesGroupsRows().Select(groupsRow =>
                        new KeyValuePair<string, string>(groupsRow.GroupsRow.GroupID, color)));
                }

                ColorWriterClass colorWriter = new ColorWriterClass(groupColors);
                colorWriter.WriteColors();
            }
            catch
            {
            }
        }
    }
}
