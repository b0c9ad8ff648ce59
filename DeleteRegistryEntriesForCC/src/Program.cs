/*
 * Removes one registry value and one key tree under HKEY_LOCAL_MACHINE, then repeats both under
 * Wow6432Node in a 64-bit process; every failure is swallowed.
 */
using Microsoft.Win32;
using System;

namespace DeleteRegistryEntriesForCC
{
    class Program
    {
        static void Main()
        {
            deleteKeyValue(Registry.LocalMachine, @"SOFTWARE\Cyberel\ATK0100", "S1_KEY");
            deleteSubKeyTree(@"SOFTWARE\Cyberel\Command Center");

            // IntPtr.Size is 4 in a 32-bit process, so it stops after the first pair.
            if (IntPtr.Size != 8)
            {
                return;
            }

            deleteKeyValue(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Cyberel\ATK0100", "S1_KEY");
            deleteSubKeyTree(@"SOFTWARE\Wow6432Node\Cyberel\Command Center");
        }

        static void deleteKeyValue(RegistryKey registryKey, string subkey, string value)
        {
            try
            {
                // Opened writable so DeleteValue may run; a missing key returns null and is
                // skipped.
                using (var key = registryKey.OpenSubKey(subkey, true))
                    key?.DeleteValue(value);
            }
            catch
            {
                // ignored
            }
        }

        static void deleteSubKeyTree(string key)
        {
            try
            {
                // Removes the key and all its subkeys; a missing key throws, which is ignored.
                Registry.LocalMachine.DeleteSubKeyTree(key); 
            }
            catch
            {
                // ignored
            }
        }
    }
}
