/*
 * Rebuilds the command line from its arguments, takes an installer path and an install directory
 * from '#'-separated fields, then runs that installer silently and waits for it to finish.
 */
using System;
using System.Diagnostics;

namespace InstallAlienSense
{
    class Program
    {
        static void Main(string[] args)
        {
            // Joining every argument with spaces puts back paths that the shell split at spaces.
            var cmdline = "";

            foreach(var a in args)
            {
                cmdline += $" {a}";
            }

            var real = cmdline.Trim();

            // Split on the '#' marker: installer path first, then the install directory
            var parts = real.Split('#');

            // Substring(1) drops the character after each '#', so "# C:\setup.exe# D:\Games\"
            // gives "C:\setup.exe" and "D:\Games\".
            var exe = parts[1].Substring(1);
            var installDir = parts[2].Substring(1);

            // installDir is joined straight onto "AlienSense", so it needs a trailing separator.
            var info = new ProcessStartInfo()
            {
                FileName = exe,
                Arguments = $"/S \"/ALTDIR={installDir}\" /D={installDir}AlienSense",
                CreateNoWindow = true
            };

            Console.WriteLine($"Running: {info.FileName} {info.Arguments}");

            var proc = new Process();
            proc.StartInfo = info;

            proc.Start();
            // wait for completion
            proc.WaitForExit();

        }
    }
}
