/*
 * Uninstalls a COM component by running gacutil and regasm unregistration in sequence and then
 * deleting its leftover registry keys. Main parses two directories from the command line and
 * passes them on. Each tool runs to completion before the next step starts. Any exception before
 * the registry cleanup ends the run with only its message printed.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using Microsoft.Win32;

namespace UninstallCOMforCCMadDog
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                string platform = "";
                // With 8-byte pointers the suffix becomes "64", so regasm is taken from the
                // Framework64 folder instead of Framework.
                if (IntPtr.Size == 8)
                {
                    platform = "64";
                }

                //------------------------------------------------------
                string theArgs = "";
                // Arguments are joined with spaces so the '#'-separated layout survives however
                // the shell split it.
                foreach (string arg in args)
                {
                    theArgs += " " + arg;
                }
                theArgs = theArgs.Trim();

                //supportDir#"C:\Program Files (x86)\BiosSupport\SupportDir"#targetDir#"C:\Program Files (x86)\BiosSupport\TargetDir"
                {
                    // Piece 1 follows the first '#' and piece 2 the second. With fewer than three
                    // pieces the indexing throws, and the catch below prints the message.
                    string[] theArgArray = theArgs.Split(new char[] {'#'});
                    // Substring(1) drops the piece's first character.
                    string supportDir =  theArgArray[1].Substring(1);
                    string targetDir =  theArgArray[2].Substring(1);
                    RunRegistrationUtils(supportDir, targetDir, platform);
                    // This runs only if both tools started without throwing.
                    DeleteCCMadDogRegistryValues();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private static void DeleteCCMadDogRegistryValues()
        {
            // Each key is deleted in its own try, so a missing key does not stop the remaining
            // deletions.
            try
            {
                Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\{1D388A5D-BBBB-4b93-B781-901B3179822A}");
            }
            catch { }

            try
            {
               Registry.ClassesRoot.DeleteSubKeyTree(@"AppID\{1D388A5D-FC38-4b93-B781-901B3179822A}");
            }
            catch { }

            try
            {
                Registry.ClassesRoot.DeleteSubKeyTree(@"AppID\CCMadDogCOM.dll");
            }
            catch { }
       }

        private static void RunRegistrationUtils(string supportDir, string targetDir, string platform)
        {
            //------------------------------------------------------
            //gacutil /u CCMadDogCOM
            //Unregister
            string fileName = string.Format(@"{0}gacutil.exe", supportDir);
            string arguments = @"/u CCMadDogCOM";

            RunProcessAndWaitForExit(fileName, arguments);

            //------------------------------------------------------
            //"C:\Windows\Microsoft.NET\Framework\v2.0.50727\regasm.exe" /unregister CCMadDogCOM.dll
            //Unregister
            fileName = string.Format(@"C:\Windows\Microsoft.NET\Framework{0}\v2.0.50727\regasm.exe", platform);
            // Quotes are stripped from targetDir before the whole path is re-quoted as a single
            // argument.
            arguments = string.Format(@"/unregister ""{0}CCMadDogCOM.dll""", targetDir.Replace("\"", ""));

            RunProcessAndWaitForExit(fileName, arguments);
        }

        private static void RunProcessAndWaitForExit(string fileName, string arguments)
        {
            var startInfo = new ProcessStartInfo
            {
                FileName = fileName,
                Arguments = arguments,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };

            Console.WriteLine(String.Format("Running: {0} {1}", startInfo.FileName, startInfo.Arguments));

            var proc = new Process{StartInfo = startInfo};
            proc.Start();
            // Waiting for exit keeps the steps in order: gacutil finishes before regasm starts.
            proc.WaitForExit();
        }
    }
}
