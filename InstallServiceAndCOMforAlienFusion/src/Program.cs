/*
 * Registers a COM assembly and a Windows service using two directories taken from the command
 * line. Main parses those directories. RegisterAlienFusionCOM then runs regasm, gacutil and
 * DComPerm before writing HKCR values, and RegisterAlienFusionService runs installutil and tries
 * to start the service. Every external tool goes through RunProcessAndWaitForExit, so the steps
 * run one at a time in that order. Any exception before the service start reaches Main's catch,
 * which prints the message and skips all later steps.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;
using System.ServiceProcess;

namespace InstallServiceAndCOMforAlienFusion
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                string platform = "";
                // Pointer size picks the framework folder and the DComPerm build: 8 bytes gives
                // "64", so paths use Framework64 and DComPerm64.exe; otherwise they use Framework
                // and DComPerm.exe.
                if (IntPtr.Size == 8)
                {
                    platform = "64";
                }

                string s = "";
                // Arguments are rejoined with single spaces, so a path split at spaces across
                // several arguments is rebuilt before parsing.
                foreach (string en in args)
                {
                    s = s + " " + en;
                }
                s = s.Trim();
                // Segment 0 is ignored, and segments 1 and 2 lose their first character; for
                // x#|C:\App\#|C:\Sup\ this yields C:\App\ and C:\Sup\. Fewer than three segments
                // throws, and the catch below reports it.
                string[] parts = s.Split('#');

                string targetDir = parts[1].Substring(1);
                string supportDir = parts[2].Substring(1);

                RegisterAlienFusionCOM(platform, supportDir, targetDir);
                RegisterAlienFusionService(platform, supportDir);
            }
            catch (Exception exc)
            {
                System.Console.WriteLine(exc.Message);
            }
        }

        static void RegisterAlienFusionCOM(string platform, string targetDir, string supportDir)
        {
            RunRegistrationUtils(platform, targetDir, supportDir);
            // SetRegistryValue skips keys that do not exist, so these writes only take effect on
            // keys present after the tools above have run.
            SetAlienFusionCOMRegistryValues(targetDir);
        }

        static void SetAlienFusionCOMRegistryValues(string targetDir)
        {
            // Set the AppID, localized string, elevation and surrogate keys for the COM class.
            SetRegistryValue(@"CLSID\{BD67F0A7-BBBB-42fa-8CF0-A2CDD61FC6B3}", "AppID", @"{BD67F0A7-4C42-42fa-8CF0-A2CDD61FC6B3}", RegistryValueKind.String);
            // The directory is concatenated straight onto the file name, so it must end with a
            // backslash; C:\App\ gives @C:\App\AlienFusionCOM.dll,-100.
            string localizedString = string.Format(@"@{0}AlienFusionCOM.dll,-100", targetDir);
            SetRegistryValue(@"CLSID\{BD67F0A7-BBBB-42fa-8CF0-A2CDD61FC6B3}", "LocalizedString", localizedString, RegistryValueKind.String);
            // The five-argument overload creates an Elevation subkey under the CLSID key and sets
            // its Enabled DWORD to 1.
            SetRegistryValue(@"CLSID\{BD67F0A7-BBBB-42fa-8CF0-A2CDD61FC6B3}", "Elevation", "Enabled", 1, RegistryValueKind.DWord);
            // A null value name writes the key's default value.
            SetRegistryValue(@"AppID\{BD67F0A7-4C42-42fa-8CF0-A2CDD61FC6B3}", null, "AlienFusionCOM", RegistryValueKind.String);
            SetRegistryValue(@"AppID\{BD67F0A7-4C42-42fa-8CF0-A2CDD61FC6B3}", "DllSurrogate", @"", RegistryValueKind.String);
            SetRegistryValue(@"AppID\AlienFusionCOM.dll", "AppID", @"{BD67F0A7-4C42-42fa-8CF0-A2CDD61FC6B3}", RegistryValueKind.String);
        }

        static void RunRegistrationUtils(string platform, string targetDir, string supportDir)
        {
            // Call regasm.exe and other tools to do the COM registration.
            string fileName = string.Format(@"C:\Windows\Microsoft.NET\Framework{0}\v2.0.50727\regasm.exe", platform);
            string arguments = string.Format(@"/tlb:AlienFusionCOM.tlb ""{0}AlienFusionCOM.dll""", targetDir);
            RunProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format(@"{0}gacutil.exe", supportDir);
            arguments = string.Format(@"/i ""{0}AlienFusionCOM.dll""", targetDir);
            RunProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format(@"{0}DComPerm{1}.exe", supportDir, platform);
            arguments = @"-aa {BD67F0A7-4C42-42fa-8CF0-A2CDD61FC6B3} set interactive permit";
            RunProcessAndWaitForExit(fileName, arguments);
        }

        static void RegisterAlienFusionService(string platform, string targetDir)
        {
            // Use the installutil.exe in the framework dir to register the AlienFusionService.exe with the service control manager.
            string fileName = string.Format(@"C:\Windows\Microsoft.NET\Framework{0}\v2.0.50727\Installutil.exe", platform);
            string arguments = string.Format(@"""{0}AlienFusionService.exe""", targetDir);
            RunProcessAndWaitForExit(fileName, arguments);

            // Start the service ourselves.
            try
            {
                ServiceController sc = new ServiceController("AlienFusionService");
                sc.Start();
            }
            catch
            {
                // Whatever happens just ignore it.  The user can start this later.
            }
        }

        static void RunProcessAndWaitForExit(string fileName, string arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = fileName,
                Arguments = arguments,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };

            System.Console.WriteLine(string.Format("Running: {0} {1}", startInfo.FileName, startInfo.Arguments));
            Process process = new Process { StartInfo = startInfo };
            // Each tool finishes before the next starts. Exit codes are not read, so a tool that
            // fails without throwing does not stop later steps, while a missing executable throws
            // from Start and ends the run in Main.
            process.Start();
            process.WaitForExit();
        }

        static void SetRegistryValue(string keyName, string valueName, object value, RegistryValueKind type)
        {
            // The key is opened writable; a missing key is not created, and the method returns
            // without writing or raising an error.
            RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(keyName, true);
            if (regKey == null) { return; }
            regKey.SetValue(valueName, value, type);
            regKey.Close();
        }

        /// <summary>
        /// Ensures subKey exists under an existing keyName, then writes through the other overload
        /// using the combined path; if keyName is absent, nothing happens.
        /// </summary>
        static void SetRegistryValue(string keyName, string subKey, string valueName, object value, RegistryValueKind type)
        {
            RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(keyName, true);
            if (regKey == null) { return; }
            regKey.CreateSubKey(subKey).Close();
            regKey.Close();
            SetRegistryValue(string.Format(@"{0}\{1}", keyName, subKey), valueName, value, type);
            SetRegistryValue(string.Format(@"{0}\{1}", keyName, subKey), valueName, value, type);
        }
    }
}
