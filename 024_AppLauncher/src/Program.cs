using System;
using System.Diagnostics;

namespace AppLauncher {
    class Program {
        static void Main(string[] args) {
            if (args.Length < 1) {
                return;
            }
            // Arguments are rejoined with single spaces, so any quoting or spacing inside the
            // original arguments is lost.
            string file_and_arg_str = "";
            foreach (string arg in args) {
                file_and_arg_str = (file_and_arg_str + " " + arg);
            }
            // Trim removes the leading space that the first join always adds.
            file_and_arg_str = file_and_arg_str.Trim();
            switch (file_and_arg_str) {
                default: {
                        // Only the text between the first and second '#' becomes the arguments;
                        // anything after a second '#' is dropped.
                        var args2 = file_and_arg_str.Split(new char[] { '#' });
                        string fileAndArg_0 = args2[0];
                        string fileAndArg_1 = "";
                        if (args2.Length > 1) {
                            fileAndArg_1 = args2[1];
                        }
                        RunProcessAndWaitForExit(fileAndArg_0, fileAndArg_1);
                        break;
                    }
            }
        }

        static void RunProcessAndWaitForExit(string fileName, string arguments) {

            ProcessStartInfo procStartInfo = new ProcessStartInfo {
                FileName = fileName,
                Arguments = arguments,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
            };
            Console.WriteLine(string.Format("Running: {0} {1}", procStartInfo.FileName, procStartInfo.Arguments));
            Process proc = new Process {
                StartInfo = procStartInfo,
            };
            proc.Start();
            // Blocks until the child exits, so the caller waits on it; the exit code is not passed
            // back.
            proc.WaitForExit();
        }
    }
}
