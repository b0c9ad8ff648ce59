using Microsoft.Win32;

namespace GarriVel.Tools.Classes
{
    /// <summary>
    /// Reads and writes the values of one key, hive\root\path.
    /// </summary>
    public class RegistryServiceClass : RegistryService
    {
        readonly bool writable;
        readonly RegistryKey hive;
        readonly string keyPath;

        public RegistryServiceClass(bool writable, RegistryKey hive, string root, string path)
        {
            this.writable = writable;
            this.hive = hive;
            keyPath = root + "\\" + path;
        }

        /// <summary>
        /// The value, or null when it or its key is absent.
        /// </summary>
        public object GetRegistryValue(string valueName)
        {
            return GetRegistryValue(valueName, null);
        }

        public object GetRegistryValue(string valueName, object defaultValue)
        {
            using (RegistryKey key = hive.OpenSubKey(keyPath, writable))
                return key == null ? defaultValue : key.GetValue(valueName, defaultValue);
        }

        /// <summary>
        /// Creates the key when it is absent.
        /// </summary>
        public void SetRegistryValue(string valueName, object value)
        {
            using (RegistryKey key = hive.CreateSubKey(keyPath))
                key.SetValue(valueName, value);
        }
    }
}
