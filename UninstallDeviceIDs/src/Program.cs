/*
 * Deletes the registry subkey tree for each comma-separated device ID passed on the command line
 * under a fixed HKLM path, and also under Wow6432Node when running as a 64-bit process.
 */
using Microsoft.Win32;
using System;

namespace UninstallDeviceIDs
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // All spaces are removed, so arguments "a, b" become "a,b"; with no arguments the
                // list holds only an empty string, which is skipped.
                string deviceId = args.Length > 0 ? (string.Join(" ", args)).Replace(" ", "") : "";
                string[] deviceIdList = deviceId.Split(',');

                foreach (var item in deviceIdList)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        // Failures are swallowed so one missing key does not stop the rest.
                        try { Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Cyberel\\System\\AFXCapableDevices\\" + item); } catch { }
                    }
                }

                // IntPtr.Size is 8 only in a 64-bit process.
                if (IntPtr.Size != 8) return;

                foreach (var item in deviceIdList)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        try { Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Wow6432Node\\Cyberel\\System\\AFXCapableDevices\\" + item); } catch { }
                    }
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
