/*
 * Central static access point for the application's settings: install and documents paths, the
 * manufacturer-specific settings service, the UI culture, and per-user flags and numbers stored as
 * values under one HKEY_CURRENT_USER key. The static constructor sets the paths and then calls
 * InitSettings, which detects the manufacturer and builds the matching settings service before the
 * culture is applied. Each public setting property forwards to a private read or write helper, and
 * those helpers all go through readValueFromRegistry and writeValueInRegistry. Reads swallow
 * errors and fall back to defaults, while write failures are shown to the user in a message box.
 * The GoDark value packs two flags into one number, so its two properties read each other when
 * writing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GarriVel.AlienFX.Tools.Properties;
using GarriVel.CommandCenter.Tools;
using GarriVel.Tools;
using Microsoft.Win32;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GarriVel.AlienFX.Tools
{
    /// <summary>
    /// Most properties read or write HKCU\SOFTWARE\Cyberel\Cyberel AlienFX on every access.
    /// Nothing is cached except the OS bitness.
    /// </summary>
    public static class ApplicationSettings
	{
        #region Const
        public const string NAMESPACE_RESOURCE_FORMAT = "GarriVel.AlienFX.ModelResources.Domain.{0}.";
        public const string NEUTRAL_LANGUAGE = "en";
        public const string UNSUPPORTED_MODEL = "Unsupported";
        public const int DEFAULT_INACTIVITY_MINUTES = 45;
        /// <summary>
        /// Upper bound accepted by readInactivityTimerMinutes; a larger stored value is replaced by
        /// DEFAULT_INACTIVITY_MINUTES.
        /// </summary>
        public const int MAXIMUM_INACTIVITY_MINUTES = 99;
        public static List<int> INACTIVITY_FIXED_MINUTES = new List<int>(new int[]{0, 1, 5, 10});
        #endregion

        #region Private fields
        private static readonly string startupPath;
        private static readonly string myDocumentsPath;
        private static readonly string controllerFullName;
        /// <summary>
        /// True when the current process uses 8-byte pointers, which says nothing about the OS
        /// itself; Is64BitsOS answers that.
        /// </summary>
        public static bool Is64BitsApp = IntPtr.Size == 8;
        /// <summary>
        /// Null until Is64BitsOS is first read, then holds the cached answer.
        /// </summary>
        private static bool? is64BitsOS;
        #endregion

        #region Public properties
        public static string StartupPath { get { return startupPath; } }
        public static string DllResourceFileName
        {
            get
            {
                // Scans the assemblies referenced by this assembly, not the entry assembly, and
                // returns the full display name (with version and culture) of the first whose name
                // starts with the prefix, or an empty string when none matches.
                foreach (var assemblyName in Assembly.GetExecutingAssembly().GetReferencedAssemblies())
                {
                    if (assemblyName.ToString().StartsWith("AlienFX.ModelResources.Domain"))
                        return assemblyName.ToString();
                }
                return "";
            }
        }

        public static string MyDocumentsPath
        {
            get
            {
                // Checked on every access, so the themes folder is recreated if it is deleted
                // while the application runs.
                if (!Directory.Exists(myDocumentsPath))
                {
                    Directory.CreateDirectory(myDocumentsPath);
                }
                return myDocumentsPath;
            }
        }

        public static string ControllerFullName { get { return controllerFullName; } }
        public static string ProductName { get { return GeneralSettings.ProductName; } }
		/// <summary>
		/// Delegates to whichever settings service InitSettings chose for the detected
		/// manufacturer, so the result depends on that service implementation.
		/// </summary>
		public static string DefaultColor { get { return ApplicationSettingsService.ReadDefaultColor(); } }
		public static bool ShowGettingStartedDialog
        {
            get { return getShowGettingStartedDialog(); }
            set { setShowGettingStartedDialog(value); }
        }
        public static bool IsInDesignMode { get { return GeneralSettings.IsInDesignMode; } }

        public static bool IncludeFixedZonesInGoDark
        {
            get { return readIncludeFixedZonesInGoDark(); }
            set { writeIncludefixedZonesInGoDark(value); }
        }

        public static bool GoDarkModeActive
        {
            get { return readGoDarkMode(); }
            set
            {
                writeGoDarkMode(value);
            }
        }

        public static bool Disabled
        {
            get { return readDisabledMode(); }
            set
            {
                writeDisabledMode(value);
            }
        }

        public static bool EnableAPIAccess
        {
            // Reports false whenever GoDark mode is active, regardless of the stored flag; the
            // setter still writes the stored flag, so turning GoDark off brings the stored value
            // back into effect.
            get { return !GoDarkModeActive && readEnableAPIAccess(); }
            set
            {
                writeEnableAPIAccess(value);
            }
        }

        public static int BrightnessLevel
        {
            get { return readBrightnessLevel(); }
            set
            {
                writeBrightnessLevel(value);
            }
        }

        public static int InactivityTimerMinutes
        {
            get { return readInactivityTimerMinutes(); }
            set
            {
                writeInactivityTimerMinutes(value);
            }
        }

        public static DimLigths DimLigths
        {
            get { return readDimLigths(); }
            set
            {
                writeDimLigths(value);
            }
        }
        
        public static bool Is64BitsOS
        {
            get
            {
                // GetNativeSystemInfo reports the real processor architecture even for a 32-bit
                // process running under WOW64, which pointer size cannot tell; 9 is the Windows
                // value for AMD64.
                if (!is64BitsOS.HasValue)
                {
                    var sys = new SYSTEM_INFO();
                    GetNativeSystemInfo(sys);
                    is64BitsOS = (sys.ProcessorArchitecture == 9);
                }
                return is64BitsOS.Value;
            }
        }
        #endregion

		#region Public fields
		public static Manufacturer SystemManufacturer { get; private set; }
		public static ApplicationSettingsService ApplicationSettingsService { get; private set; }
		public static CultureInfo CurrentUICulture { get; private set; }
		#endregion

        static ApplicationSettings()
        {
			startupPath = PathProvider.CommandCenterPath;
			myDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\AlienFX\\Themes";
			// Built from startupPath, so it relies on that field having been assigned on the line
			// above.
			controllerFullName = startupPath + "\\CyberelAlienFXController.exe";
			InitSettings();
        }

        #region Public methods
		/// <summary>
		/// Can be called again after startup to re-detect the manufacturer and rebuild the service
		/// and culture; the service must be created after the manufacturer is read because it is
		/// built from it.
		/// </summary>
		public static void InitSettings()
		{
			SystemManufacturer = ReadManufacturer();
			ApplicationSettingsService = Classes.ObjectFactory.NewApplicationSettingsService(SystemManufacturer);
			CurrentUICulture = UICulture.Current;
			// Makes the generated resource class look up strings in this culture rather than the
			// thread's UI culture.
			Resources.Culture = CurrentUICulture;
		}

		public static Manufacturer ReadManufacturer()
		{
			return GarriVel.CommandCenter.Tools.Classes.ObjectFactory.NewManufacturerProvider().Manufacturer;
		}

		/// <summary>
		/// Reads the model from the application settings file, not from the registry.
		/// </summary>
		public static string ReadModelFromConfigurationSettings()
		{
			return Settings.Default.Model;
		}
		#endregion

        #region Private & apis methods
        private static bool readEnableAPIAccess()
        {
            try
            {
                // Default 1 means API access counts as enabled when the value has never been
                // written.
                var value = readValueFromRegistry(Registry.CurrentUser, "SOFTWARE", @"Cyberel\Cyberel AlienFX", "EnableAPIAccess", 1);
                return Convert.ToBoolean(value);
            }
            catch { }
            // Reached only if the conversion throws, for example on a string that is not a
            // boolean; access then defaults to enabled.
            return true;
        }

        private static void writeEnableAPIAccess(bool value)
        {
            var val = value ? 1 : 0;
            writeValueInRegistry(Registry.CurrentUser, "SOFTWARE", @"Cyberel\Cyberel AlienFX",
                                 "EnableAPIAccess", val);
        }
	    #endregion

	    #region Private methods
        private static bool getShowGettingStartedDialog()
        {
            // A missing value defaults to 1, so the dialog is shown until the flag is explicitly
            // cleared.
            var value = readValueFromRegistry(Registry.CurrentUser, "SOFTWARE", @"Cyberel\Cyberel AlienFX", "ShowGettingStartedAtStart", 1);
            return Convert.ToBoolean(value);
        }

        private static void setShowGettingStartedDialog(bool show)
        {
            // Stored as 0 or 1 so it reads back through the same Convert.ToBoolean path as the
            // other flags.
            var value = Convert.ToInt32(show);
            writeValueInRegistry(Registry.CurrentUser, "SOFTWARE", @"Cyberel\Cyberel AlienFX", "ShowGettingStartedAtStart", value);
        }

        private static bool readGoDarkMode()
        {
            try
            {
                var value = readValueFromRegistry(Registry.CurrentUser, "SOFTWARE", @"Cyberel\Cyberel AlienFX", "GoDark", 0);
                // GoDark packs two flags: the low four bits hold the active flag and bits 4-7 hold
                // IncludeFixedZonesInGoDark. A value stored as a non-integer type makes the cast
                // throw and the method return false.
                return Convert.ToBoolean((int)value & 0x0F);
            }
            catch { }
            return false;
        }

        private static void writeGoDarkMode(bool value)
        {
            // Reads IncludeFixedZonesInGoDark from the registry first so rewriting the active flag
            // keeps the other flag; for example, active with fixed zones included writes (1 << 4)
            // | 1 = 17 (0x11).
            var val = (Convert.ToInt32(IncludeFixedZonesInGoDark) << 4) | Convert.ToInt32(value);
            writeValueInRegistry(Registry.CurrentUser, "SOFTWARE", @"Cyberel\Cyberel AlienFX",
                                 "GoDark", val);
        }

        private static void writeDimLigths(DimLigths value)
        {
            // Stored as the enum member name, while the reader's default is the number 0;
            // Enum.Parse accepts both forms.
            var val = value.ToString();
            writeValueInRegistry(Registry.CurrentUser, "SOFTWARE", @"Cyberel\Cyberel AlienFX",
                                 "DimLigths", val);
        }

        private static DimLigths readDimLigths()
        {
            try
            {
                var value = readValueFromRegistry(Registry.CurrentUser, "SOFTWARE", @"Cyberel\Cyberel AlienFX", "DimLigths", 0);
                // A string that is not a DimLigths member name makes Enum.Parse throw, and the
                // method falls through to NONECHECKED.
                return (DimLigths)Enum.Parse(typeof(DimLigths), value.ToString());
            }
            catch { }
            return DimLigths.NONECHECKED;
        }

        private static bool readIncludeFixedZonesInGoDark()
        {
            try
            {
                var value = readValueFromRegistry(Registry.CurrentUser, "SOFTWARE", @"Cyberel\Cyberel AlienFX", "GoDark", 0);
                // Any bit in the high nibble counts as true, so 0x10 reads as included and 0x01 as
                // not included.
                return Convert.ToBoolean((int)value & 0xF0);
            }
            catch { }
            return false;
        }

        private static void writeIncludefixedZonesInGoDark(bool value)
        {
            // Mirror of writeGoDarkMode: it re-reads the active flag so only the fixed-zones bit
            // changes; for example, GoDark off with fixed zones included writes 0x10 = 16.
            var val = Convert.ToInt32(GoDarkModeActive) | (Convert.ToInt32(value) << 4);
            writeValueInRegistry(Registry.CurrentUser, "SOFTWARE", @"Cyberel\Cyberel AlienFX",
                                 "GoDark", val);
        }

        private static bool readDisabledMode()
        {
            try
            {
                var value = readValueFromRegistry(Registry.CurrentUser, "SOFTWARE", @"Cyberel\Cyberel AlienFX", "Disabled", 0);
                // Any nonzero stored number reads as disabled.
                return Convert.ToBoolean(value);
            }
            catch { }
            return false;
        }

        private static void writeDisabledMode(bool value)
        {
            int val = value ? 1 : 0;
            writeValueInRegistry(Registry.CurrentUser, "SOFTWARE", @"Cyberel\Cyberel AlienFX",
                                 "Disabled", val);
        }

        private static int readInactivityTimerMinutes()
        {
            // Also passed as the registry default, so a missing value yields 45 minutes.
            int value = DEFAULT_INACTIVITY_MINUTES;
            try
            {
                var regValue = readValueFromRegistry(Registry.CurrentUser, "SOFTWARE", @"Cyberel\Cyberel AlienFX",
                                 "InactivityTimer", value);
                value = Convert.ToInt32(regValue);
                // For example, a stored 120 is replaced by 45, while 99 is returned unchanged.
                if (value > MAXIMUM_INACTIVITY_MINUTES)
                {
                    value = DEFAULT_INACTIVITY_MINUTES;
                }
            }
            catch { }
            return value;
        }

        private static void writeInactivityTimerMinutes(int value)
        {
            // Writes the value as given; the upper limit is applied only when reading.
            writeValueInRegistry(Registry.CurrentUser, "SOFTWARE", @"Cyberel\Cyberel AlienFX",
                                 "InactivityTimer", value);
        }

        /// <summary>
        /// Creates the subkey under keyName when it does not exist yet, then stores the value. The
        /// registry type follows the .NET type, so ints become DWORD and strings become REG_SZ.
        /// Failures are reported in a message box instead of being thrown.
        /// </summary>
        private static void writeValueInRegistry(RegistryKey root, string keyName, string subkeyName, string valueName, object value)
        {
            try
            {
                var regKeyName = string.Format("{0}\\{1}", keyName, subkeyName);
                var key = root.OpenSubKey(regKeyName, true);
                if (key == null)
                {
                    // Opens the parent key for writing, creates the subkey and reopens the full
                    // path; if the reopen still returns null, the value is silently not written.
                    key = root.OpenSubKey(keyName, true);
                    key.CreateSubKey(subkeyName).Close();
                    key.Close();
                    key = root.OpenSubKey(regKeyName, true);
                    if (key == null) return;
                }

                key.SetValue(valueName, value);
                key.Close();
            }
            catch (Exception e)
            {
                MsgBox.Show(ProductName.ToUpper(), e.Message);
            }
        }

        /// <summary>
        /// Returns defaultValue when the key or value is missing or any registry error occurs, so
        /// callers never get an exception from here. The returned object keeps its registry type,
        /// such as int for DWORD or string for REG_SZ.
        /// </summary>
        private static object readValueFromRegistry(RegistryKey root, string keyName, string subkeyName, string valueName, object defaultValue)
        {
            try
            {
                var regKeyName = string.Format("{0}\\{1}", keyName, subkeyName);
                using (var key = root.OpenSubKey(regKeyName, false))
                {
                    if (key != null)
                    {
                        var value = key.GetValue(valueName);
                        return value != null ? value : defaultValue;
                    }
                }
            }
            catch { }
            return defaultValue;
        }

        private static int readBrightnessLevel()
        {
            try
            {
                var value = readValueFromRegistry(Registry.CurrentUser, "SOFTWARE", @"Cyberel\Cyberel AlienFX", "BrightnessLevel", 100);
                // The direct cast needs a DWORD value; any other stored type throws and yields
                // 100. Values are returned without the clamp that writeBrightnessLevel applies.
                return (int)value;
            }
            catch { }
            return 100;
        }

        private static void writeBrightnessLevel(int value)
        {
            // Clamps to 20..100 before storing: 150 is saved as 100 and 5 as 20.
            int val = value > 100 ? 100 : value;
            val = val < 20 ? 20 : val;
            writeValueInRegistry(Registry.CurrentUser, "SOFTWARE", @"Cyberel\Cyberel AlienFX", "BrightnessLevel", val);
        }
        #endregion

        #region 64-bit OS
        /// <summary>
        /// Declared as a class so it is passed as a pointer and the native call writes into this
        /// instance; the field order follows the native SYSTEM_INFO layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class SYSTEM_INFO
        {
            public ushort ProcessorArchitecture;
            public ushort Reserved;
            public uint PageSize;
            public IntPtr MinimumApplicationAddress;
            public IntPtr MaximumApplicationAddress;
            public UIntPtr ActiveProcessorMask;
            public uint NumberOfProcessors;
            public uint ProcessorType;
            public uint AllocationGranularity;
            public ushort ProcessorLevel;
            public ushort ProcessorRevision;
        }

        [DllImport("kernel32.dll")]
        static extern void GetNativeSystemInfo(SYSTEM_INFO systemInfo);
        #endregion
    }
}
