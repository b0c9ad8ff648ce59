/*
 * Registers a set of .NET assemblies on the machine. Main rebuilds one string from the
 * command-line arguments, cuts a support directory and a target directory out of it, and passes
 * both to registerLightFX. That method runs regasm for COM registration, then runs gacutil once
 * per assembly to install it into the global assembly cache. Each tool runs through
 * runProcessAndWaitForExit, strictly one after another, and a failing tool does not stop the ones
 * after it.
 */
using System;
using System.Diagnostics;

namespace InstallServiceAndCOM
{
    class Program
    {
        static void Main(string[] args)
        {
            // Any exception here is caught and only its message is printed, so nothing is
            // registered and the process still ends normally. An IndexOutOfRangeException is one
            // example, raised when the input holds fewer than two '#' characters.
            try
            {

                // The arguments are joined with single spaces. This rebuilds directory paths that
                // contain spaces, which arrive split into several arguments, before the string is
                // parsed.
                string manyargs = "";
                foreach (string arg in args)
                {
                    manyargs = manyargs + " " + arg;
                }
                string input = manyargs.Trim();
                // Segment 0 is ignored, and segments 1 and 2 each lose their first character. For
                // example, the joined input "run#=C:\Sup\#=C:\App\" splits into "run", "=C:\Sup\"
                // and "=C:\App\", giving supportDir "C:\Sup\" and targetDir "C:\App\". Only the
                // whole string is trimmed, so any spaces around a segment stay in the path.
                string[] splits = input.Split('#');
                string supportDir = splits[1].Substring(1);
                string targetDir = splits[2].Substring(1);

                registerLightFX(targetDir, supportDir);
            }
            catch (Exception e) {
                Console.WriteLine(e.Message);
            }
        }


        /// <summary>
        /// Both directories are joined to file names with no separator added, so each must already
        /// end with a backslash.
        /// </summary>
        static void registerLightFX(string targetDir, string supportDir)
        {
            // The regasm under the Framework folder registers the assembly's COM types for 32-bit
            // clients.
            string appToInvoke = "C:\\Windows\\Microsoft.NET\\Framework\\v2.0.50727\\regasm.exe";
            string argumentsForAppToInvoke = "\"" + string.Format("{0}LightFX.dll", targetDir) + "\"";
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            // IntPtr.Size is 8 only when this process itself runs as 64-bit. Only then is the
            // assembly also registered with the Framework64 regasm, and a 32-bit process on a
            // 64-bit system skips this step.
            if (IntPtr.Size == 8)
            {
                appToInvoke = "C:\\Windows\\Microsoft.NET\\Framework64\\v2.0.50727\\regasm.exe";
                argumentsForAppToInvoke = "\"" + string.Format("{0}LightFX.dll", targetDir) + "\"";
                runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            }

            // Each remaining pair installs one assembly from targetDir into the global assembly
            // cache, using the gacutil found in supportDir. The /f switch forces reinstallation
            // even when the assembly is already in the cache. The list runs in order, and exit
            // codes are never checked.
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}AlienFX.Communication.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}AlienFX.Communication.Core.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}AlienFX.Communication.PID0x511.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}AlienFX.Communication.PID0x512.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}AlienFX.Communication.PID0x513.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}AlienFX.Communication.PID0x514.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}AlienFX.Communication.PID0x515.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}AlienFX.Communication.PID0x516.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}AlienFX.Communication.XPS.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}AlienFX.DeviceDiscovery.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}Garrivel.CommandCenter.Tools.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}GarriVelTools.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}ICSharpCode.UAC.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}CyberelAlienFXModelResources.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}CyberelAlienFXTools.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            // The assembly registered with regasm above is also placed in the cache here.
            argumentsForAppToInvoke = string.Format("/i \"{0}LightFX.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}GarriVel.MasterIOBoard.Communication.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}GarriVel.MasterIOBoard.Communication.Core.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}GarriVel.MasterIOBoard.Communication.PID0x513.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
            appToInvoke = string.Format("{0}gacutil.exe", supportDir);
            argumentsForAppToInvoke = string.Format("/i \"{0}GarriVel.RemotingService.dll\" /f", targetDir);
            runProcessAndWaitForExit(appToInvoke, argumentsForAppToInvoke);
        }

        /// <summary>
        /// Starts one external tool and blocks until it exits, so the next step never overlaps it.
        /// </summary>
        private static void runProcessAndWaitForExit(string fileName, string arguments)
        {
            // Any exception from starting the process, such as a missing executable, is swallowed,
            // and the caller carries on with its next step.
            try
            {
                ProcessStartInfo startInfo;
                startInfo = new ProcessStartInfo();
                startInfo.FileName = fileName;
                startInfo.Arguments = arguments;
                startInfo.CreateNoWindow = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // The command line is printed before the tool starts, so the console shows each
                // attempted step even when starting fails.
                Console.WriteLine(string.Format("Running: {0} {1}", startInfo.FileName, startInfo.Arguments));
                Process p = new Process();
                p.StartInfo = startInfo;
                p.Start();
                p.WaitForExit();
            }
            catch (Exception) { }
        }
    }
}
