/*
 * Uninstalls a COM component. Main reads a support folder and a target folder from the command
 * line. gacutil then removes the assembly from the global assembly cache, and regasm from the .NET
 * 2.0 folder matching this process's bitness unregisters the DLL. Last, three key trees under
 * HKEY_CLASSES_ROOT are deleted. Each tool runs hidden and is awaited before the next starts, and
 * exit codes are not read. Any exception that reaches Main is only printed.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;

namespace UninstallCOMforCCBiosSupport
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                string platformExtension = "";

                // IntPtr.Size reflects this process's bitness, not the operating system's.
                if (IntPtr.Size == 8)
                {
                    // The suffix is appended to "Framework" in the regasm path, giving
                    // Framework64; left empty, the 32-bit Framework folder is used.
                    platformExtension = "64";
                }

                string arguments = "";
                foreach (string argument in args)
                {
                    arguments += " " + argument;
                }
                // The arguments are rejoined with spaces before splitting on '#', so folder paths
                // containing spaces survive. Part 0 is whatever precedes the first '#' and is
                // ignored; each later part drops its first character, e.g. " #xC:\Sup\ #yC:\App\"
                // gives "C:\Sup\" and "C:\App\". Fewer than two '#' throws and nothing is removed.
                string[] fields = arguments.Trim().Split('#');
                // Both values are used as folder prefixes with a file name appended directly, so
                // each must end with a path separator.
                string supportDir = fields[1].Substring(1);
                string targetDir = fields[2].Substring(1);
                RunRegistrationUtils(supportDir, targetDir, platformExtension);
                // Reached only if both tools started; a tool that cannot start throws into the
                // catch below, and the registry keys stay.
                DeleteCCBiosSupportRegistryValues();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        static void DeleteCCBiosSupportRegistryValues()
        {
            try
            {
                // DeleteSubKeyTree throws when the key is missing or cannot be removed; each
                // deletion has its own empty catch so the others still run.
                Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\{C1FE851B-BBBB-4c55-B33D-30E02FD2CA2D}");
            }
            catch
            {
            }

            try
            {
                Registry.ClassesRoot.DeleteSubKeyTree(@"AppID\{C1FE851B-77FB-4c55-B33D-30E02FD2CA2D}");
            }
            catch
            {
            }

            try
            {
                Registry.ClassesRoot.DeleteSubKeyTree(@"AppID\CCBiosSupportCOM.dll");
            }
            catch
            {
            }
        }

        private static void RunRegistrationUtils(string supportDir, string targetDir, string platform)
        {
            //gacutil utility
            string fileName = string.Format("{0}gacutil.exe", supportDir);
            string arguments = "/u CCBiosSupportCOM";
            RunProcessAndWaitForExit(fileName, arguments);

            //unregister COM Component
            fileName = string.Format(@"C:\Windows\Microsoft.NET\Framework{0}\v2.0.50727\regasm.exe", platform);
            // The whole path is wrapped in quotes so a target folder containing spaces reaches
            // regasm as one argument.
            arguments = string.Format("/unregister \"{0}CCBiosSupportCOM.dll\"", targetDir);
            RunProcessAndWaitForExit(fileName, arguments);
        }

        private static void RunProcessAndWaitForExit(string fileName, string arguments)
        {
            var processStartInfo = new ProcessStartInfo
            {
                FileName = fileName,
                Arguments = arguments,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };

            Console.WriteLine("Running: {0} {1}", processStartInfo.FileName, processStartInfo.Arguments);

            var process = new Process {
                StartInfo = processStartInfo
            };
            process.Start();
            // Waiting keeps the steps in order; the exit code is never read.
            process.WaitForExit();
        }
    }
}
