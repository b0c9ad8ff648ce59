/*
 * Tracks and loads the user's active theme, whose path is kept in the Theme value of a per-user
 * registry key. When that path is missing, invalid or needs a chassis rebuild, a default theme is
 * generated. That default is a temporary theme for the first supported device, with each other
 * connected device merged in through ThemeDatasetMergeHelper; it is copied into the documents
 * folder and recorded in the registry. Loaded themes are checked against the devices in the
 * repository given to SetDevices, then read into themeDS, which the enumerator and the tempo and
 * mode accessors use. themeDS is created only through CreateThemeDataset, which LoadTheme reaches
 * via ReadData.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Globalization;
using GarriVel.Tools;
using GarriVel.AlienFX.Communication;
using GarriVel.AlienFX.Tools;
using GarriVel.AlienFX.ModelResources;

namespace GarriVel.AlienFX.Tools
{
    public class ThemeManager : System.Collections.IEnumerable
    {
        #region Protected members

        #region Constants

        protected const string DefaultThemeName = "Cyberel";

        #endregion

        #region Attributes

        /// <summary>
        /// Path of the loaded theme file. It is empty until LoadTheme accepts a file and is cleared
        /// again when loading throws.
        /// </summary>
        protected string theme = "";

        protected ThemeDataset themeDS;

        protected AlienFXDeviceRepository devicesRepository;

        /// <summary>
        /// Holds the tempo limits and the ALX check flag for the main device's model. SetDevices,
        /// called from the constructor, always sets it.
        /// </summary>
        protected ModelSettings modelSettings;

        #endregion

        #endregion


        public string Theme
        {
            get
            {
                return theme;
            }
        }

        public ThemeManager(AlienFXDeviceRepository devices)
        {
            SetDevices(devices);
        }

        #region public methods

        public LoadingThemeResult LoadActiveTheme()
        {            
            // GetActiveTheme may itself create and register a default theme when none is
            // registered or its file is gone.
            return LoadTheme(GetActiveTheme());
        }

        public virtual LoadingThemeResult LoadTheme(string themeFileName)
        {
            LoadingThemeResult isValidTheme = LoadingThemeResult.Failed;
            try
            {
                if (themeFileName.Length > 0)
                {
                    isValidTheme = IsValidTheme(themeFileName);
                    // A Failed or ALX-outdated file is rebuilt only when it is the registered
                    // active theme. Any other file keeps its result, so an invalid one stays
                    // Failed and an outdated valid one still loads.
                    if (isValidTheme == LoadingThemeResult.Failed || needToBeReplacedByALX(themeFileName))
                    {
                        if (themeFileName == GetActiveTheme())
                        {
                            // The default theme is regenerated and registered, and the new file is
                            // loaded as AllOk without being revalidated. If regeneration fails,
                            // the earlier result is kept.
                            if (createUserDefaultActiveTheme())
                            {
                                // The rebuilt default theme is the one loaded.
                                themeFileName = GetActiveTheme();
                                isValidTheme = LoadingThemeResult.AllOk;
                            }
                        }
                    }

                    switch (isValidTheme)
                    {
                        case LoadingThemeResult.Failed:
                            LogManager.Log(LogLevel.Fail, "LoadTheme", "There was an error opening the theme.");
                            break;
                        case LoadingThemeResult.AllOk:
                        case LoadingThemeResult.WrongModel:
                            // WrongModel files are still loaded and only logged as a failure.
                            // Theme must be set before ReadData because ReadXML reads from that
                            // path.
                            @theme = themeFileName;
                            ReadData();
                            if (isValidTheme == LoadingThemeResult.WrongModel)
                            {
                                LogManager.Log(LogLevel.Fail, "LoadTheme", "Wrong model.");
                            }
                            else
                            {
                                LogManager.Log(LogLevel.Info, "LoadTheme", Theme);
                            }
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
                // Any exception, including one raised while reading the XML, leaves no theme
                // selected and reports Failed.
                string msg = ex.Message;
                LogManager.Log(LogLevel.Fail, "LoadTheme", msg);
                @theme = "";
                isValidTheme = LoadingThemeResult.Failed;
            }
            return isValidTheme;
        }

        /// <summary>
        /// A fresh dataset is created before each read, so rows of a previously loaded theme never
        /// mix with the new ones.
        /// </summary>
        private void ReadData()
        {
            CreateThemeDataset();
            ReadXML();
        }

        #endregion

        #region Secondary methods
        protected string GetActiveTheme()
        {
            string result = "";
            try
            {
                // If the key exists but has no Theme value, result becomes null. File.Exists
                // returns false for null, so the default theme is created just as for a missing
                // key.
                RegistryKey activeThemeKey = Registry.CurrentUser.OpenSubKey(@"Software\Cyberel\Cyberel AlienFX\ActiveTheme", false);
                if (activeThemeKey != null)
                {
                    result = (string)activeThemeKey.GetValue("Theme");
                    activeThemeKey.Close();
                }
                
                if(activeThemeKey == null || !File.Exists(result))
                {
                    // Create default theme as active theme
                    if (createUserDefaultActiveTheme())
                    {
                        // The path is read back from the registry, where setRegistryKey has just
                        // written it.
                        activeThemeKey = Registry.CurrentUser.OpenSubKey(@"Software\Cyberel\Cyberel AlienFX\ActiveTheme", false);
                        if (activeThemeKey != null)
                        {
                            result = (string)activeThemeKey.GetValue("Theme");
                            activeThemeKey.Close();
                        }
                    }
                    else
                    {
                        // Error creating the default theme
                        return "";
                    }
                }
            }
            catch
            {
                result = "";
            }
            return result;
        }

        protected string GetDefaultActiveTheme()
        {
            // Uses the first two letters of the UI culture name, so "fr-FR" looks for
            // Themes\fr\Cyberel.ath under the startup path. An empty string means that file does
            // not exist.
            string language = CultureInfo.CurrentUICulture.Name.Substring(0, 2);// only 2 chars
            string candidateTheme = string.Format(@"{0}\Themes\{1}\Cyberel.ath", ApplicationSettings.StartupPath, language);

            if (!File.Exists(candidateTheme))
            {
                return "";
            }

            return candidateTheme;
        }

        protected bool createUserDefaultActiveTheme()
        {
            return createUserDefaultActiveTheme(ApplicationSettings.DefaultColor, DefaultThemeName, true, false);
        }

        /// <summary>
        /// Generates a temp theme for the first supported device and merges the other connected
        /// devices into it. It then moves the file into the documents folder as themeName plus .ath
        /// and registers that path as active. Any exception is shown in a message box and reported
        /// as false.
        /// </summary>
        protected bool createUserDefaultActiveTheme(string color, string themeName, bool backupTheme, bool readOnlyTheme)
        {
            try
            {
                //Retrieve first dock that is not a compatible device
                string defaultThemeFileName = createFirstNonUnsupportedDeviceTheme(color);
                if (defaultThemeFileName.Length == 0)
                {
                    return false; // Error
                }

                mergeSecondaryDevices(defaultThemeFileName, color);

                string userDefaultTheme = createATHFile(defaultThemeFileName, themeName + ".ath", backupTheme, readOnlyTheme ? FileAttributes.ReadOnly : FileAttributes.Archive);

                return setRegistryKey(userDefaultTheme);
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }
            return false;
        }

        protected string createFirstNonUnsupportedDeviceTheme()
        {
            return createFirstNonUnsupportedDeviceTheme(ApplicationSettings.DefaultColor);
        }

        protected string createFirstNonUnsupportedDeviceTheme(string color)
        {
            // With no usable device, the theme is generated for default(DeviceModels).
            DeviceModels firstNonUnsupportedDevice = default(DeviceModels);

            //We need to retrieve the main device in order to know the device mode 
            AlienFXCapableDevice device = getFirstValidDevice();
            if (device != null)
            {
                // Enum.Parse throws if the model string is not a DeviceModels name;
                // createUserDefaultActiveTheme catches that and shows the message.
                firstNonUnsupportedDevice =(DeviceModels) System.Enum.Parse(typeof(DeviceModels), device.Model);
            }

            string language = getLanguageString();

            string tempThemeFileName = ThemeGeneratorHelper.GenerateTemporalSystemLedsFile(firstNonUnsupportedDevice,color,language);
            return tempThemeFileName;
        }

        private string getLanguageString()
        {
            // For example, "de-DE" gives "de", while "zh-TW" is kept whole as "zh-tw".
            string language = CultureInfo.CurrentUICulture.Name.Substring(0, 2).ToLower(); // only 2 chars
            if (language == "zh")
            {
                // zh doesn't correspond to a language, it only distinguishes about simplified chinese and traditional chinese
                language = CultureInfo.CurrentUICulture.Name.ToLower();
            }
            return language;
        }

        private AlienFXCapableDevice getFirstValidDevice()
        {
            var device = devicesRepository.MainDevice;
            // Has not been found. We get the first on the supported devices list
            if (device == null)
                return null;

            // An unsupported main device is replaced by the first supported device in AllDevices,
            // or by null when there is none. A missing main device yields null without searching.
            if (!ModelValidator.IsSupported(device.Model))
            {
                device = devicesRepository.AllDevices.Find(
                               delegate(AlienFXCapableDevice d)
                               {
                                   return ModelValidator.IsSupported(d.Model);
                               });
            }
            return device;
        }

        private bool setRegistryKey(string userDefaultTheme)
        {
            // Creates the key path under HKCU\Software if it is absent, then reopens the
            // ActiveTheme key for writing. False is returned only when one of these opens yields
            // null.
            RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software", true);
            if (softwareKey != null)
            {
                // Create a subkey in order to save the theme name active
                softwareKey.CreateSubKey(@"Cyberel\Cyberel AlienFX\ActiveTheme").Close();
                softwareKey.Close();

                // Open it for writing
                softwareKey = Registry.CurrentUser.OpenSubKey(@"Software\Cyberel\Cyberel AlienFX\ActiveTheme", true);
            }

            if (softwareKey == null)
            {
                return false; // Error
            }
            // Save the active theme name to register.
            softwareKey.SetValue("Theme", userDefaultTheme);
            softwareKey.Close();
            return true;
        }

        private string createATHFile(string defaultThemeFileName, string themeFileName, bool backupTheme, FileAttributes fileAttributes)
        {
            string fileDestPath = ApplicationSettings.MyDocumentsPath;
            if (!Directory.Exists(fileDestPath))
            {
                Directory.CreateDirectory(fileDestPath);
            }
            string fileDest = fileDestPath + "\\" + themeFileName;
            
            // The existing file's attributes are reset first so that a read-only theme can still
            // be deleted or renamed.
            if (File.Exists(fileDest))
            {
                File.SetAttributes(fileDest, FileAttributes.Normal);

                if (!backupTheme)
                {
                    File.Delete(fileDest);
                }
                else
                {
                    string newDestPath = getNextDestPath(fileDest);
                    File.Move(fileDest, newDestPath);
                }
            }
            // Overwrites the destination and then deletes the source, so the temp path passed in
            // is gone afterwards. The requested attributes are applied last, after the copy.
            File.Copy(defaultThemeFileName, fileDest, true);
            File.Delete(defaultThemeFileName); // It was a temp file. No longer needed.
            File.SetAttributes(fileDest, fileAttributes);
            return fileDest;
        }

        /// <summary>
        /// Cyberel.ath becomes Cyberel_old.ath, and if that exists, Cyberel_old1.ath,
        /// Cyberel_old2.ath and so on.
        /// </summary>
        private string getNextDestPath(string fileName)
        {
            int i = 1;
            string newDestPath = fileName.Replace(".ath", "_old.ath");

            // Counts up from _old1 until a free name is found, so when _old and _old1 both exist
            // the result is _old2.
            while (File.Exists(newDestPath))
            {
                newDestPath = fileName.Replace(".ath", string.Format("_old{0}.ath", i++));
            }
            return newDestPath;
        }

        private  void mergeSecondaryDevices(string defaultThemeFileName, string color = null)
        {
            // With no connected devices, the file is left unchanged.
            if (devicesRepository.AllDevices.Count == 0)
            {
                return;
            }

            ThemeDataset tempDS = new ThemeDataset();
            tempDS.ReadXml(defaultThemeFileName, XmlReadMode.ReadSchema);

            List<AlienFXCapableDevice> otherthanMainOnesList =
                devicesRepository.AllDevices.FindAll
                (
                    delegate(AlienFXCapableDevice device)
                    {
                        // Devices are compared with MainDevice by reference. When the main device
                        // was unsupported, the device the base theme came from is in this list
                        // too, but deviceWasAdded skips it because its model is already in the
                        // dataset.
                        return device != devicesRepository.MainDevice;
                    }
                );
            otherthanMainOnesList.ForEach(
            delegate(AlienFXCapableDevice device)
            {
                loadDeviceData(tempDS, device, color);
            }
            );

            // The merged dataset overwrites the temp file in place, so createATHFile copies the
            // combined theme.
            tempDS.WriteXml(defaultThemeFileName, XmlWriteMode.WriteSchema);
        }

        private bool deviceWasAdded(ThemeDataset ds,string model)
        {
            foreach(ThemeDataset.DevicesRow deviceRow in ds.Devices.Rows)
            {
                // Model names are compared exactly, including case.
                if (deviceRow.Model == model)
                    return true;
            }
            return false;
        }

        private void loadDeviceData(ThemeDataset ds,AlienFXCapableDevice device, string color = null)
        {
            DeviceModels model = (DeviceModels)System.Enum.Parse(typeof(DeviceModels), device.Model);
            loadDeviceData(ds, model, color);
        }

        protected void loadDeviceData(ThemeDataset ds, DeviceModels model, string color = null)
        {
            // Unsupported models and models already present are skipped, so two connected devices
            // of the same model are merged only once.
            if (!ModelValidator.IsSupported(model.ToString()) || deviceWasAdded(ds,model.ToString()))
                return;
            string language = getLanguageString();
            string tempThemeFileName = ThemeGeneratorHelper.GenerateTemporalSystemLedsFile(model, color ?? ApplicationSettings.DefaultColor,language);
            if (tempThemeFileName.Length == 0)
            {//unsupported file
                return;
            }
            // A new helper per device gives each merge fresh ID maps.
            ThemeDatasetMergeHelper helper = new ThemeDatasetMergeHelper();
            ThemeDataset systemDS = new ThemeDataset();
            systemDS.ReadXml(tempThemeFileName, XmlReadMode.ReadSchema);
            //Don't forget to delete the temp file before leave it!
            File.Delete(tempThemeFileName);
            helper.Merge(ds, systemDS);
        }

        protected void CreateThemeDataset()
        {
            themeDS = new ThemeDataset();
        }

        #endregion

        #region IEnumerable Members

        public System.Collections.IEnumerator GetEnumerator()
        {
            // Yields one item per visualization row, paired with the PID of its device row.
            // themeDS must already exist, which LoadTheme's ReadData ensures.
            foreach (ThemeDataset.VisualizationsRow rowIter in themeDS.Visualizations)
            {
                VisualizationItem visualItem = null;
                if (rowIter != null)
                {
                    visualItem = new VisualizationItem(rowIter, rowIter.DevicesRow.PID);
                }
                yield return visualItem;
            }
        }

        #endregion



        #region Accessors

        public int GetThemeTempo()
        {
            // Without a dataset or a Theme row, the model's default tempo is used. Otherwise the
            // first row's tempo is clamped; for example, with limits 1 and 10, a stored 15 gives
            // 10 and a stored 0 gives 1.
            if (themeDS == null || themeDS.Theme.Rows.Count == 0)
                return modelSettings.DefaultTempo;

            int result = themeDS.Theme[0].Tempo;
            if (result < modelSettings.MinimumTempo)
            {
                result = modelSettings.MinimumTempo;
            }
            else if (result > modelSettings.MaximumTempo)
            {
                result = modelSettings.MaximumTempo;
            }
            
            return result;
        }

        public WorkingMode GetThemeMode()
        {
            if (themeDS == null || themeDS.Theme.Rows.Count == 0)
                return WorkingMode.Basic;

            // Only the first Theme row is read, and its Mode value is cast to WorkingMode without
            // a range check.
            return (WorkingMode)themeDS.Theme[0].Mode;
        }

        #endregion

        #region Virtual methods

        protected virtual void ReadXML()
        {
            // Clearing first keeps a reused dataset from adding these rows to rows from an earlier
            // read.
            themeDS.Clear();
            themeDS.ReadXml(Theme, XmlReadMode.ReadSchema);
        }

        #endregion

        /// <summary>
        /// Checks for a valid theme
        /// </summary>
        public LoadingThemeResult IsValidTheme(string fileName)
        {
            // Stays Failed when the file is missing, cannot be parsed, or matches none of the
            // checks below.
            LoadingThemeResult result = LoadingThemeResult.Failed;

            try
            {
                if (File.Exists(fileName))
                {
                    ThemeDataset tempDS = new ThemeDataset();
                    tempDS.ReadXml(fileName, XmlReadMode.ReadSchema);

                    // The file must hold exactly one Theme row; zero or several rows give Failed.
                    if (tempDS.Theme.Count == 1)
                    {
                        // AllOk when any device row names a connected device, or when any row's
                        // compatible-system list does. Both checks ignore case.
                        if (containsMainDevice(tempDS))
                        {
                            return LoadingThemeResult.AllOk;
                        }

                        if (containsCompatibleDevice(tempDS))
                        {
                            return LoadingThemeResult.AllOk;
                        }

                        // Reached only when no device row matches. A file with no device rows
                        // throws here, and the catch turns that into Failed. Enum.IsDefined is
                        // case-sensitive: a DeviceModels name gives WrongModel, and anything else
                        // gives Failed.
                        string value = ((ThemeDataset.DevicesRow)tempDS.Devices.Rows[0]).Model;

                        if (Enum.IsDefined(typeof(DeviceModels), value))
                        {
                            return LoadingThemeResult.WrongModel;
                        }
                    }
                }

            }
            catch
            {
                result = LoadingThemeResult.Failed;
            }
            return result;
        }


        #region Private helper methods

        /// <summary>
        /// Determines if the theme must be re-created using the base device model (**ALX) which 
        /// will be assigned to the chassis when device is connected.
        /// </summary>
        /// <param name="fileName">Theme file which should be validated</param>
        /// <returns>True if current system supports chassis devices and the theme file doesn't include 
        /// the chassis id nor del+chassisid</returns>
        private bool needToBeReplacedByALX(string fileName)
        {
            // The file is read again on each call. The result is true only when the settings ask
            // for the ALX check, a chassis is connected, and some chassis row's model plus "alx"
            // equals the chassis model ignoring case. For example, a row model ABC matches a
            // chassis reporting ABCALX.
            if (!modelSettings.NeedToCheckForALXModel || devicesRepository.ChassisDevice == null)
                return false;

            ThemeDataset themeDS = new ThemeDataset();
            themeDS.ReadXml(fileName, XmlReadMode.ReadSchema);

            return themeDS.Devices.Rows.Cast<ThemeDataset.DevicesRow>().Any(
                row => row.DeviceTypeID == (int)DeviceType.Chassis && devicesRepository.ChassisDevice.Model.ToLower() == (row.Model.ToLower() + "alx")
            );
        }

        /// <summary>
        /// Matches any connected device, not only the main one. With no connected devices, a row
        /// naming default(DeviceModels) counts as a match.
        /// </summary>
        private bool containsMainDevice(ThemeDataset tempDS)
        {
            foreach (ThemeDataset.DevicesRow deviceRow in tempDS.Devices.Rows)
            {
                string model = deviceRow.Model.ToLower();
                if (devicesRepository.AllDevices.Count == 0 && model == default(DeviceModels).ToString().ToLower())
                {
                    return true;
                }

                AlienFXCapableDevice devices = devicesRepository.AllDevices.Find
                            (
                                delegate(AlienFXCapableDevice device)
                                {
                                    return device.Model.ToLower() == model;
                                }
                            );

                if (devices != null)
                {
                    return true;
                }
            }
            return false;
        }

        private bool containsCompatibleDevice(ThemeDataset tempDS)
        {
            foreach (ThemeDataset.DevicesRow deviceRow in tempDS.Devices.Rows)
            {
                // Entries are split on commas without trimming, so a space after a comma becomes
                // part of the next name and stops it from matching.
                var list = new List<string>(deviceRow.CompatibleSystem.Split(','));
                foreach (string compatibility in list)
                {
                    string model = compatibility.ToLower();
                    AlienFXCapableDevice devices = devicesRepository.AllDevices.Find
                                (
                                    delegate(AlienFXCapableDevice device)
                                    {
                                        return device.Model.ToLower() == model;
                                    }
                                );

                    if (devices != null)
                    {
                        return true;
                    }
                }

            }
            return false;
        }

        #endregion

        public void SetDevices(AlienFXDeviceRepository devices)
        {
            devicesRepository = devices;
            // Without a main device, the settings are read for default(DeviceModels). The first
            // call creates ModelSettings, and later calls reload it in place.
            string model = devicesRepository.MainDevice == null ? default(DeviceModels).ToString() : devicesRepository.MainDevice.Model;
            if(modelSettings == null)
            {
                modelSettings = new ModelSettings(model);
            }
            else
            {
                modelSettings.ReadModelDataFor(model);
            }
        }

        public void InternalRenameTheme(string file)
        {
            // Only the stored path changes; nothing is reloaded or written to the registry until
            // SetCurrentThemeAsActive.
            @theme = file;
        }

        public bool SetCurrentThemeAsActive()
        {
            return SetThemeAsActive(Theme);
        }

        public bool SetThemeAsActive(string fileName)
        {
            bool result = false;
            try
            {
                // Opens the same ActiveTheme key that GetActiveTheme reads, creating it under
                // HKCU\Software when it is missing. Exceptions are shown in a message box and the
                // method returns false.
                RegistryKey activeThemeKey = Registry.CurrentUser.OpenSubKey(@"Software\Cyberel\Cyberel AlienFX\ActiveTheme\", true);
                if (activeThemeKey == null)
                {
                    // Create a subkey in order to save the theme name active
                    RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software", true);

                    if (softwareKey == null)
                    {
                        return false; // Error
                    }
                    softwareKey.CreateSubKey(@"Cyberel\Cyberel AlienFX\ActiveTheme\").Close();
                    softwareKey.Close();
                    activeThemeKey = Registry.CurrentUser.OpenSubKey(@"Software\Cyberel\Cyberel AlienFX\ActiveTheme\", true);
                    if (activeThemeKey == null)
                    {
                        return false; // Error
                    }
                }
                // Save the active theme name to register.
                activeThemeKey.SetValue("Theme", fileName);
                activeThemeKey.Close();
                result = true;
            }
            catch (Exception ex)
            {
                GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }
            return result;
        }
    }
}
