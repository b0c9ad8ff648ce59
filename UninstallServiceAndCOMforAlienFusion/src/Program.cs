/*
 * Uninstalls an application's components by reading a support directory and a target directory
 * from a '#'-separated command line, running gacutil, regasm and installutil against them in turn,
 * then deleting COM keys under HKEY_CLASSES_ROOT. Each tool runs hidden and is awaited before the
 * next starts. Any exception, from a malformed command line, a tool that cannot start or a missing
 * registry key, is caught in Main, printed, and ends the remaining steps.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;
namespace UninstallServiceAndCOMforAlienFusion
{
    class Program
    {
        static void Main(string[] args)
        {

            try
            {
                string platform = "";
                // A 64-bit process yields "64", selecting the Framework64 tool folder; otherwise
                // the empty string selects Framework.
                if (IntPtr.Size == 8)
                {
                    platform = "64";
                }

                string arg = "";

                // Rejoining the arguments with spaces lets a directory containing spaces, passed
                // unquoted, come back as one string.
                foreach (var s in args)
                {
                    arg = arg + " " + s;
                }
                string commands = arg;
                commands = commands.Trim();

                // Example: "x# C:\Support\# C:\App\" splits into "x", " C:\Support\", " C:\App\";
                // Substring(1) drops each leading space. Fewer than three sections throws. Both
                // directories need a trailing backslash because file names are appended directly.
                var sections = commands.Split('#');
                var supportDir = sections[1].Substring(1);
                var targetFilePath = sections[2].Substring(1);
                RunRegistrationUtils(supportDir, targetFilePath, platform);
                DeleteAlienFusionCOMRegistryValues();

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }


        }
        static void DeleteAlienFusionCOMRegistryValues()
        {
            const string key = @"CLSID\{BD67F0A7-BBBB-42fa-8CF0-A2CDD61FC6B3}";
            const string appId = @"AppID\{BD67F0A7-4C42-42fa-8CF0-A2CDD61FC6B3}";
            const string appIdNameValue = @"AppID\AlienFusionCOM.dll";
            
            // The single-argument DeleteSubKeyTree throws when the key is absent, which skips the
            // later deletes.
            Registry.ClassesRoot.DeleteSubKeyTree(key);
            Registry.ClassesRoot.DeleteSubKeyTree(appId);
            Registry.ClassesRoot.DeleteSubKeyTree(appIdNameValue);
        }
        static void RunRegistrationUtils(string supportDir,string targetDir, string platform)
        {
            // Uninstall the dlls from GAC   
            var fileName = string.Format("{0}gacutil.exe", supportDir);
            //Uninstall Alien Fusion Com GAC,
            var arguments = string.Format("/u AlienFusionCOM");
            RunProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("C:\\Windows\\Microsoft.NET\\Framework{0}\\v2.0.50727\\regasm.exe", platform);
            // Unregister the AlienFusion Com
            arguments = string.Format("/unregister \"{0}AlienFusionCOM.dll\"", targetDir);
            RunProcessAndWaitForExit(fileName, arguments); 


            fileName = string.Format("C:\\Windows\\Microsoft.NET\\Framework{0}\\v2.0.50727\\Installutil.exe", platform);
            // Uninstall AlienFusion Service
            arguments = string.Format("/u \"{0}AlienFusionService.exe\"", targetDir);
            RunProcessAndWaitForExit(fileName, arguments);

            fileName = supportDir + "gacutil.exe";
            //Uninstall GarriVelTools
            arguments = "/u GarriVelTools";
            RunProcessAndWaitForExit(fileName, arguments);
            
            fileName = supportDir + "gacutil.exe"; ;
            //Uninstall Garrivel CommandCenter Tools
            arguments = "/u Garrivel.CommandCenter.Tools";
            RunProcessAndWaitForExit(fileName, arguments);


        }

        static void RunProcessAndWaitForExit(string fileName, string arguments)
        {
            var info = new ProcessStartInfo();
            info.FileName = fileName;
            info.Arguments = arguments;
            info.CreateNoWindow = true;
            info.WindowStyle = ProcessWindowStyle.Hidden;

            Console.WriteLine(string.Format("Running: {0} {1}", info.FileName, info.Arguments));

            var process = new Process();
            process.StartInfo = info;

            // Exit codes are not checked, so a failing tool does not stop the sequence.
            process.Start();
            process.WaitForExit();
        }

    }
}
