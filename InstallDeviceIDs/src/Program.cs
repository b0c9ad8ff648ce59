/*
 * Reads device IDs from the command line and creates one empty registry key per ID under a fixed
 * path in HKEY_LOCAL_MACHINE, building each parent key first. In a 64-bit process it builds the
 * same tree again under Wow6432Node. Any exception that reaches Main is printed and the program
 * ends.
 */
using System;
using Microsoft.Win32;

namespace InstallDeviceIDs
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // Arguments are joined and every space is removed, so "a, b" and "a,b" both become
                // "a,b"; with no arguments the split yields a single empty entry.
                string commaSeparatedDeviceIDs = args.Length > 0 ? String.Join(" ", args).Replace(" ", "") : "";

                string[] deviceIDs = commaSeparatedDeviceIDs.Split(',');

                // Parents are created in this order because createSubKey quietly does nothing when
                // its parent key cannot be opened.
                createSubKey(@"SOFTWARE", @"Cyberel");
                createSubKey(@"SOFTWARE\Cyberel", @"System");
                createSubKey(@"SOFTWARE\Cyberel\System", @"AFXCapableDevices");

                foreach (string deviceID in deviceIDs)
                {
                    createSubKey(@"SOFTWARE\Cyberel\System\AFXCapableDevices", deviceID);
                }


                // IntPtr.Size is 8 only in a 64-bit process.
                if (IntPtr.Size == 8)
                {
                    createSubKey(@"SOFTWARE\Wow6432Node", @"Cyberel");
                    createSubKey(@"SOFTWARE\Wow6432Node\Cyberel", @"System");
                    createSubKey(@"SOFTWARE\Wow6432Node\Cyberel\System", @"AFXCapableDevices");

                    foreach (string deviceID in deviceIDs)
                    {
                        createSubKey(@"SOFTWARE\Wow6432Node\Cyberel\System\AFXCapableDevices", deviceID);
                    }
                }
            }catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }


        private static void createSubKey(string keyName, string subKey)
        {
            // The parent is opened for writing; if it is missing, the result is null and no child
            // key is created.
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(keyName, true);

            if (rk == null)
                return;

            // Failures while creating the child key are ignored.
            try
            {
                RegistryKey key = rk.CreateSubKey(subKey);
                key.Close();
                rk.Close();
            }
            catch {}
        }
        
    }
}
