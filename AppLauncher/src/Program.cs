/*
 * Joins the command-line arguments with single spaces and splits the result at '#' into a program
 * name and its argument string. It then prints the command, starts that program with no window,
 * and waits for it to exit.
 */
using System;
using System.Diagnostics;

namespace AppLauncher {
    class Program {
        static void Main(string[] args) {
            if (args.Length < 1) {
                return;
            }
            string fileAndArguments = "";
            foreach (string arg in args) {
                fileAndArguments = (fileAndArguments + " " + arg);
            }
            // Removes the leading space that the loop adds before the first argument.
            fileAndArguments = fileAndArguments.Trim();
            switch (fileAndArguments) {
                default: {
                        // For example, "app.exe#-v x" gives fileName "app.exe" and arguments "-v
                        // x". Text after a second '#' is dropped.
                        var fields = fileAndArguments.Split(new char[] { '#' });
                        string fileName = fields[0];
                        string arguments = "";
                        if (fields.Length > 1) {
                            arguments = fields[1];
                        }
                        RunProcessAndWaitForExit(fileName, arguments);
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
            // Blocks until the child exits, so the launcher ends only after the child does.
            proc.WaitForExit();
        }
    }
}
