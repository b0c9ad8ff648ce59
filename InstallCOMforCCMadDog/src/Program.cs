/*
 * Registers a COM library from an installer command line, running the .NET registration tool, the
 * global assembly cache tool and a DCOM permission tool one after another, then writing values
 * under HKEY_CLASSES_ROOT. Main takes the support and target directories from the arguments and
 * passes them, with the bitness, to RegisterCCMadDogCOM. Any exception ends the run and only its
 * message is printed.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;

namespace InstallCOMforCCMadDog
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // Stays empty in a 32-bit process, so the paths use "Framework" and
                // "DComPerm.exe". A 64-bit process gives "Framework64" and "DComPerm64.exe".
                string platform = "";
                if (IntPtr.Size == 8)
                {
                   platform = "64";
                }

                // Arguments are joined with spaces and then split on '#'. This lets a directory
                // that the shell split at a space be put back together.
                string argList = "";
                foreach (string arg in args)
                {
                    argList = argList + " " + arg;
                }

                string argString = argList.Trim();
                string[] parts = null;
                // For the text "x# C:\Support\# C:\Target\", the parts are "x", " C:\Support\" and
                // " C:\Target\". Substring(1) drops the leading space. With fewer than three
                // parts, the indexing throws and the catch below prints the message.
                parts = argString.Split('#');
                {
                    {
                        {
                            {
                                string supportDir = parts[1].Substring(1);
                                string targetDir = parts[2].Substring(1);

                                RegisterCCMadDogCOM(platform, targetDir, supportDir);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in any step lands here, so the steps after it do not run.
                Console.WriteLine(ex.Message);
            }
        }

        static private void RegisterCCMadDogCOM(string platform, string targetDir, string supportDir)
        {
            // The utilities run first. SetRegistryValue writes only into keys that already exist,
            // and otherwise skips the write without any signal.
            RunRegistrationUtils(platform, targetDir, supportDir);
            SetCCMadDogCOMRegistryValues(targetDir);
        }

        static private void SetCCMadDogCOMRegistryValues(string targetDir)
        {
            // CLSID branch values setup
            SetRegistryValue("CLSID\\{1D388A5D-BBBB-4b93-B781-901B3179822A}", "AppID", "{1D388A5D-FC38-4b93-B781-901B3179822A}", RegistryValueKind.String);

            // Set up LocalizedString to use format CCMadDogCOM.dll, -100
            // Need to add target directory before will work.
            string localizedStringVal = string.Format("@{0}CCMadDogCOM.dll,-100", targetDir);
            SetRegistryValue("CLSID\\{1D388A5D-BBBB-4b93-B781-901B3179822A}", "LocalizedString", localizedStringVal, RegistryValueKind.String);
            SetRegistryValue("CLSID\\{1D388A5D-BBBB-4b93-B781-901B3179822A}", "Elevation", "Enabled", 1, RegistryValueKind.DWord);

            // AppID branch values setup
            SetRegistryValue("AppID\\{1D388A5D-FC38-4b93-B781-901B3179822A}", null, "CCMadDogCOM", RegistryValueKind.String);
            // In COM, an empty DllSurrogate value makes the library load in the system's default
            // surrogate process.
            SetRegistryValue("AppID\\{1D388A5D-FC38-4b93-B781-901B3179822A}", "DllSurrogate", "", RegistryValueKind.String);

            SetRegistryValue("AppID\\CCMadDogCOM.dll", "AppID", "{1D388A5D-FC38-4b93-B781-901B3179822A}", RegistryValueKind.String);
        }

        /// <summary>
        /// Directory arguments are joined straight to file names, so each must end with a
        /// backslash.
        /// </summary>
        static private void RunRegistrationUtils(string platform, string targetDir, string supportDir)
        {
            // Register .NET class in terms of how COM client sees it via .TLB type library file
            string cmdPath = string.Format(@"C:\Windows\Microsoft.NET\Framework{0}\v2.0.50727\regasm.exe", platform);
            string cmdArgs = string.Format(@"/tlb:CCMadDogCOM.tlb ""{0}CCMadDogCOM.dll""", targetDir);
            RunProcessAndWaitForExit(cmdPath, cmdArgs);

            // Install the library in the GAC so it can be seen by COM server instance running under different privileges,
            // e.g. interactive service running under different account with different GAC
            cmdPath = string.Format(@"{0}gacutil.exe", supportDir);
            cmdArgs = string.Format(@"/i ""{0}CCMadDogCOM.dll"" /f", targetDir);
            RunProcessAndWaitForExit(cmdPath, cmdArgs);

            // Permit interactive
            cmdPath = string.Format(@"{0}DComPerm{1}.exe", supportDir, platform);
            cmdArgs = @"-aa " + "{1D388A5D-FC38-4b93-B781-901B3179822A}" + " set interactive permit";
            RunProcessAndWaitForExit(cmdPath, cmdArgs);
        }

        /// <summary>
        /// WaitForExit makes each tool finish before the next one starts. The exit code is not
        /// read.
        /// </summary>
        static private void RunProcessAndWaitForExit(string fileName, string arguments)
        {
            // Set up the startup info to launch a utility and wait for exit
            ProcessStartInfo processStartInfo = new ProcessStartInfo();
            processStartInfo.FileName = fileName;
            processStartInfo.Arguments = arguments;
            processStartInfo.CreateNoWindow = true;
            processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            Console.WriteLine(string.Format("Running: {0} {1}", processStartInfo.FileName, processStartInfo.Arguments));

            Process process = new Process();
            process.StartInfo = processStartInfo;

            process.Start();
            process.WaitForExit();
        }

        /// <summary>
        /// A null valueName writes the key's default value.
        /// </summary>
        static void SetRegistryValue(string keyName, string valueName, object value, RegistryValueKind type)
        {
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName, true);
            if (key == null)
            {
                return;
            }
            key.SetValue(valueName, value, type);
            key.Close();
        }

        /// <summary>
        /// This overload opens the parent key, creates the named child key under it if needed, and
        /// then writes the value through the four-argument overload. If the parent key is missing,
        /// nothing is created.
        /// </summary>
        static void SetRegistryValue(string keyName, string subKey, string valueName, object value, RegistryValueKind type)
        {
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName, true);
            if (key == null)
            {
                return;
            }
            key.CreateSubKey(subKey).Close();
            key.Close();
            SetRegistryValue(string.Format(@"{0}\{1}", keyName, subKey), valueName, value, type);
            SetRegistryValue(string.Format(@"{0}\{1}", keyName, subKey), valueName, value, type);
        }

    }
}
