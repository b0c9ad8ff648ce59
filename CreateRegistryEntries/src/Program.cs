/*
 * Creates or updates product settings under HKEY_LOCAL_MACHINE. It writes Model from the first
 * argument, sets DefaultColor only when it is absent, and makes sure the System\AFXCapableDevices
 * keys exist. In a 64-bit process it repeats the same steps under Wow6432Node. The helpers give up
 * quietly when a parent key is missing, and any exception is printed.
 */
using System;
using Microsoft.Win32;

namespace CreateRegistryEntries
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // With no argument, Model is still written, as an empty string.
                string model = (args.Length > 0) ? args[0] : "";

                createSubKey("SOFTWARE", "Cyberel");
                setRegistryValue("SOFTWARE\\Cyberel", "Cyberel AlienFX", "Model", model, RegistryValueKind.String);
                // The check keeps a color that is already set, so reruns only fill it in when it
                // is missing.
                if (!existValue("SOFTWARE\\Cyberel\\Cyberel AlienFX", "DefaultColor"))
                {
                    setRegistryValue("SOFTWARE\\Cyberel\\Cyberel AlienFX", "DefaultColor", "Blue", RegistryValueKind.String);
                }
                createSubKey("SOFTWARE\\Cyberel", "System");
                createSubKey("SOFTWARE\\Cyberel\\System", "AFXCapableDevices");

                // IntPtr.Size is 4 in a 32-bit process, which returns here and skips the
                // Wow6432Node copy.
                if (IntPtr.Size != 8)
                {
                    return;
                }

                createSubKey("SOFTWARE\\Wow6432Node", "Cyberel");
                setRegistryValue("SOFTWARE\\Wow6432Node\\Cyberel", "Cyberel AlienFX", "Model", model, RegistryValueKind.String);
                if (!existValue("SOFTWARE\\Wow6432Node\\Cyberel\\Cyberel AlienFX", "DefaultColor"))
                {
                    setRegistryValue("SOFTWARE\\Wow6432Node\\Cyberel\\Cyberel AlienFX", "DefaultColor", "Blue", RegistryValueKind.String);
                }
                createSubKey("SOFTWARE\\Wow6432Node\\Cyberel", "System");
                createSubKey("SOFTWARE\\Wow6432Node\\Cyberel\\System", "AFXCapableDevices");
            }
            catch (Exception ex)
            {
                // Any failure stops the remaining writes. Because the exception is caught, Main
                // still ends normally.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Opens the key read-only. A missing key is reported the same as a missing value.
        /// </summary>
        private static bool existValue(string keyName, string valueName)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName, false))
            {
                if (key == null)
                {
                    return false;
                }

                return key.GetValue(valueName) != null;
            }
        }

        private static void setRegistryValue(string keyName, string valueName, object value, RegistryValueKind type)
        {
            // A missing key is not an error here; the write is simply skipped.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName, true);
            if (key == null)
            {
                return;
            }

            key.SetValue(valueName, value, type);
            key.Close();
        }

        private static void setRegistryValue(string keyName, string subKey, string valueName, object value, RegistryValueKind type)
        {
            // Creates the child key first so the value has somewhere to go. For example,
            // "SOFTWARE\Cyberel" and "Cyberel AlienFX" are joined with a backslash.
            if (!createSubKey(keyName, subKey))
            {
                return;
            }

            setRegistryValue(string.Format("{0}\\{1}", keyName, subKey), valueName, value, type);
        }


        private static bool createSubKey(string keyName, string subKey)
        {
            // Returns false when the parent is missing or creation throws. CreateSubKey also opens
            // an existing key, so reruns succeed.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName, true);
            if (key == null)
            {
                return false;
            }

            try
            {
                // Only the key's existence matters, so the returned handle is closed at once.
                key.CreateSubKey(subKey).Close();
            }
            catch
            {
                return false;
            }
            finally
            {
                key.Close();
            }

            return true;
        }
    }
}
