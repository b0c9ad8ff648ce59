using Microsoft.Win32;
using System;
using System.Linq;

namespace SyncRegistryEntries
{
    class Program
    {
        static void Main()
        {
            // IntPtr.Size is 8 only in a 64-bit process, which sees the native registry view, so
            // the explicit Wow6432Node path reaches the 32-bit area. A 32-bit process, even on
            // 64-bit Windows, returns here without syncing.
            if (IntPtr.Size != 8) //Sync can't run on a 32-bit machine.
            {
                return;
            }

            sync64vs32();

            return;
        }

        /// <summary>
        /// Syncs subkeys between Wow6432Node and without.
        /// </summary>
        private static void sync64vs32()
        {
            // The keys will mostly already be synced because of the 
            // redirection of registry entries under SOFTWARE are stored under
            // SOFTWARE\Wow6432Node.
            syncValue64vs32("S1_KEY");
            syncValue64vs32("S1_KEY_TITLE");
            syncValue64vs32("InstallDir");
        }

        private static void syncValue64vs32(string keyValue)
        {
            // A value is copied only when it exists in the native key and is absent from the
            // 32-bit key, so existing 32-bit values are never overwritten.
            if (!existSubKey("SOFTWARE\\Cyberel\\Command Center", keyValue) || // no key to sync, ignore.
                existSubKey("SOFTWARE\\Wow6432Node\\Cyberel\\Command Center", keyValue))
            {
                return;
            }

            object value = readValueFromRegistry("SOFTWARE\\Cyberel\\Command Center", keyValue);
            // The value is always written as a string, whatever kind it had in the native key.
            setRegistryValue("SOFTWARE\\Wow6432Node\\Cyberel", "Command Center", keyValue, value, RegistryValueKind.String);
        }

        /// <summary>
        /// Reads a value from the specified registry key.
        /// </summary>
        /// <param name="keyName">The key to read from.</param>
        /// <param name="valueName">The value to read.</param>
        /// <returns>The value, or null if it could not be read.</returns>
        private static object readValueFromRegistry(string keyName, string valueName)
        {
            try
            {
                RegistryKey localMachineKey = Registry.LocalMachine;
                RegistryKey mySubKey = localMachineKey.OpenSubKey(keyName);

                if (mySubKey != null)
                {
                    return mySubKey.GetValue(valueName);
                }
            }
            catch
            {
                // ignore
            }

            return null;
        }

        /// <summary>
        /// Writes the provided value out to the specified registry key.
        /// </summary>
        /// <param name="keyName">The key to write to.</param>
        /// <param name="valueName">The value to write to.</param>
        /// <param name="value">The value to write.</param>
        /// <param name="type">The type of data being written.</param>
        private static void setRegistryValue(string keyName, string valueName, object value, RegistryValueKind type)
        {
            // Opening a key under LocalMachine for writing usually needs administrator rights.
            RegistryKey aKey = Registry.LocalMachine.OpenSubKey(keyName, true); //open for read/write

            if (aKey == null)
            {
                return;
            }

            aKey.SetValue(valueName, value, type);
            aKey.Close();
        }

        /// <summary>
        /// Writes the provided value to the specified registry key.
        /// </summary>
        /// <param name="keyName">The key to write to.</param>
        /// <param name="subKey">The sub-key to create and write to.</param>
        /// <param name="valueName">The value to write to.</param>
        /// <param name="value">The value to write.</param>
        /// <param name="type">The type of data being written.</param>
        private static void setRegistryValue(string keyName, string subKey, string valueName, object value, RegistryValueKind type)
        {
            // The Command Center key is created first because the writer only opens existing keys.
            // The Cyberel key must already exist, or nothing is written.
            if (!createSubKey(keyName, subKey))
            {
                return;
            }

            // The path is the parent key joined to the sub-key just created.
            setRegistryValue(keyName + "\\" + subKey, valueName, value, type);
        }

        /// <summary>
        /// Creates a sub-key under the specified key.
        /// </summary>
        /// <param name="keyName">The key to create the sub-key under.</param>
        /// <param name="subKey">The sub-key to create.</param>
        /// <returns>Bool if a sub-key was created or not.</returns>
        private static bool createSubKey(string keyName, string subKey)
        {
            RegistryKey aKey = Registry.LocalMachine.OpenSubKey(keyName, true); //open for read/write

            if (aKey == null) //invalid key.
            {
                return false;
            }

            try
            {
                // CreateSubKey opens the key if it already exists, so repeated runs succeed.
                aKey.CreateSubKey(subKey);
                aKey.Close();
            }
            catch
            {
                return false;
            }

            return true;

        }

        private static bool existSubKey(string keyName, string keyValueName)
        {
            RegistryKey aKey = Registry.LocalMachine.OpenSubKey(keyName, false); //open for read

            if (aKey == null) //invalid key.
            {
                return false;
            }

            object value = aKey.GetValue(keyValueName);

            aKey.Close();

            // A value that is present but holds an empty string still counts as existing and
            // blocks the copy.
            return (value != null);
        }
    }
}
