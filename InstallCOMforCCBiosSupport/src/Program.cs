using System;
using System.Linq;
using Microsoft.Win32;
using System.Runtime;
using System.Diagnostics;

namespace InstallCOMforCCBiosSupport
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // detect 64 bit OS
                String Platform64 = "";
                // An 8-byte pointer means a 64-bit process, which selects the Framework64 regasm
                // and DComPerm64.exe. A 32-bit process on a 64-bit OS uses the 32-bit tools.
                if (IntPtr.Size == 8) Platform64 = "64";

                // Get the arguments out.
                string cmdLine = "";
                foreach (string s in args)
                {
                    cmdLine += " " + s; // have to add single blank
                }

                // The targetDirectory parameter is for files that the setup process deploys to the target computer. Setup now copies several files into this directory.
                // The supportDirectory parameter is for additional files that must be included in the destination directory, but aren't installed by the setup process.
                // Run this tool to install the registry. The utility gacutil must copy the files to the GAC.
                cmdLine = cmdLine.Trim();
                // Arguments arrive as one string split on '#': element 1 is the support directory
                // and element 2 the target directory, each minus its first character. With fewer
                // than two '#' the indexing throws and the catch only prints the message.
                string[] splitOptions = cmdLine.Split('#');
                // targetDirectory contains other files which are installed to end clients - do not change name
                string targetParameter = splitOptions[2].Substring(1);

                // Support directory includes files which are not installed to End clients - however the utility has to be here as it is needed later
                string supportParameter = splitOptions[1].Substring(1);



                // register COM component
                RegisterCCBiosSupportCOM(Platform64, targetParameter, supportParameter);

            }
            catch (Exception e)
            {
                // Every failure is only printed, so the process still exits normally.
                Console.WriteLine(e.Message);
            }
        }

        
        private static void RegisterCCBiosSupportCOM(string platform, string targetDir, string supportDir)
        {
            RunRegistrationUtils(platform, targetDir, supportDir);
            // Registry values are written after the tools run, because the CLSID key must already
            // exist for those writes to take effect.
            SetCCBiosSupportCOMRegistryValues(targetDir);
        }

        private static void SetCCBiosSupportCOMRegistryValues(string targetDir)
        {
            //Set other impersonation. So it doesn't crash
            SetRegistryValue("CLSID\\{C1FE851B-BBBB-4c55-B33D-30E02FD2CA2D}", "AppID", "{C1FE851B-77FB-4c55-B33D-30E02FD2CA2D}", RegistryValueKind.String);

            // The "@path,-100" form refers to string resource 100 in the DLL.
            string localizedString = string.Format("@{0}CCBiosSupportCOM.dll,-100", targetDir);
            SetRegistryValue("CLSID\\{C1FE851B-BBBB-4c55-B33D-30E02FD2CA2D}", "LocalizedString", localizedString, RegistryValueKind.String);

            // Certified: microsoft recommends to enable elevation
            SetRegistryValue("CLSID\\{C1FE851B-BBBB-4c55-B33D-30E02FD2CA2D}", "Elevation", "Enabled", 1, RegistryValueKind.DWord);

            //The below registry values are set according to documentation for DCOM/COM+ components.
            SetRegistryValue("AppID\\{C1FE851B-77FB-4c55-B33D-30E02FD2CA2D}", null, "CCBiosSupportCOM", RegistryValueKind.String);

            //Set as an out-of-process server.
            SetRegistryValue("AppID\\{C1FE851B-77FB-4c55-B33D-30E02FD2CA2D}", "DllSurrogate", "", RegistryValueKind.String);

            // This maps the DLL name to the same AppID that the CLSID's AppID value and the
            // DComPerm call use; all of them must stay in step.
            SetRegistryValue("AppID\\CCBiosSupportCOM.dll", "AppID", "{C1FE851B-77FB-4c55-B33D-30E02FD2CA2D}", RegistryValueKind.String);
        }

        /// <summary>
        /// This function installs the files into the appropriate folders and registers the platform and specific COM components as required.
        /// </summary>
        /// <param name="platform">Platform 32 or 64 bit. Leave blank for 32 bit.</param>
        /// <param name="targetDir">This is the target directory parameter from AMT ECSS native layer.</param>
        /// <param name="supportDir">This is the support directory parameter supplied by the Native ECSS layer.</param>
        private static void RunRegistrationUtils(string platform, string targetDir, string supportDir)
        {
            // Register platform
            string fileName = string.Format("C:\\Windows\\Microsoft.NET\\Framework{0}\\v2.0.50727\\regasm.exe", platform);
            // The target directory is concatenated directly before the file name, so it must end
            // with a backslash, e.g. "C:\App\" gives "C:\App\CCBiosSupportCOM.dll".
            string arguments = string.Format("/tlb:CCBiosSupportCOM.tlb \"{0}CCBiosSupportCOM.dll\"", targetDir);
            RunProcessAndWaitForExit(fileName, arguments);

            // Install files into global cache.
            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}CCBiosSupportCOM.dll\" /f", targetDir);
            RunProcessAndWaitForExit(fileName, arguments);

            // register COM permissions.
            // DComPerm.exe is included in the Remote BIOS Setup Administrative Tools sdk. The values in the registry are overwritten.
            fileName = string.Format("{0}DComPerm{1}.exe", supportDir, platform);
            arguments = "-aa {C1FE851B-77FB-4c55-B33D-30E02FD2CA2D} set interactive permit";
            RunProcessAndWaitForExit(fileName, arguments);
        }

        private static  void RunProcessAndWaitForExit(string fileName, string arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo()
            {
                FileName = fileName,
                Arguments = arguments,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
            };

            Console.WriteLine(String.Format("Running: {0} {1}", startInfo.FileName, startInfo.Arguments));

            Process p = new Process();
            p.StartInfo = startInfo;
            p.Start();
            // The wait keeps the steps in order: type-library registration, then GAC install, then
            // permissions. Exit codes are not checked, so a failing tool does not stop the next
            // one.
            p.WaitForExit();
        }
                 
        private static void SetRegistryValue(string keyName, string valueName, object value, RegistryValueKind type)
        {
            RegistryKey rootKey = Registry.ClassesRoot.OpenSubKey(keyName, true);
            // A missing key is skipped without error, so values under a CLSID or AppID that
            // registration has not created are never written.
            if (rootKey == null) return;
            
            rootKey.SetValue(valueName, value, type);
            rootKey.Close();
        }

        private static void SetRegistryValue(string keyName, string subKey, string valueName, object value, RegistryValueKind type)
        {
            RegistryKey rootKey = Registry.ClassesRoot.OpenSubKey(keyName, true);
            if (rootKey == null) return;

            // The subkey is created first because the three-argument overload returns silently
            // when the key is missing.
            rootKey.CreateSubKey(subKey);
            rootKey.Close();

            SetRegistryValue(string.Format("{0}\\{1}",keyName, subKey), valueName, value, type);  
            // Both calls write the same value to the same key, so the second only rewrites it.
            SetRegistryValue(string.Format("{0}\\{1}",keyName, subKey), valueName, value, type);  
        }
    }
}
