/*
 * Decides whether to run a driver installer by reading the Windows version from the registry and
 * scanning the system driver store for an existing ELC or tusb3410 package folder. If no match is
 * found, it launches ELC_LOADER plus the first command-line argument plus .EXE from the working
 * directory. QUIET is fixed to true, so every console message and ENTER prompt is skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;

namespace DriverCheck
{
    class Program
    {
        static void Main(string[] args)
        {
            // args[0] is read before the try block, so running with no arguments ends in an
            // uncaught IndexOutOfRangeException. With argument 2, both names are ELC_LOADER2.EXE.
            string amd64package = String.Format("ELC_LOADER{0}.EXE", args[0]);
            string i86package = String.Format("ELC_LOADER{0}.EXE", args[0]);
            bool QUIET = true;

            try
            {
                if (QUIET == false)
                {
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.Title = "ELC Driver Package Installer";
                }


                RegistryKey reg = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion");
                Object prodname = null;
                if (reg != null)
                    prodname = reg.GetValue("ProductName");

                // A missing ProductName casts to a null string, which compares unequal, so the
                // non-XP driver store path is used.
                bool isxp = (string)prodname == "Microsoft Windows XP";

                String BuildLabEx = "";
                if (reg != null)
                    BuildLabEx = (String)reg.GetValue("BuildLabEx");

                // If the key is missing, BuildLabEx stays empty and the 64-bit package is chosen.
                // If the key exists but the value is absent, Contains throws and the catch block
                // ends the run.
                bool x86 = BuildLabEx.Contains("x86");

                Object sysroot = null;
                if (reg != null)
                    sysroot = reg.GetValue("SystemRoot");

                if (QUIET == false)
                {
                    if (x86)
                        Console.WriteLine((String)prodname + " 32");
                    else
                        Console.WriteLine((String)prodname + " 64");

                    Console.WriteLine("");
                    Console.WriteLine("Checking for prior installation\n\n");
                }

                String[] DriverVersions;

                // If SystemRoot is absent, the path starts at "/system32", which resolves against
                // the current drive root.
                if (isxp)
                    DriverVersions = Directory.GetDirectories((String)sysroot + "/system32/DRVSTORE");
                else
                    DriverVersions = Directory.GetDirectories((String)sysroot + "/system32/DriverStore/FileRepository");

                int x;
                foreach (String s in DriverVersions)
                {
                    // The match is case-sensitive and is tested against the full path, not just
                    // the folder name.
                    if (s.Contains("tusb3410") || s.Contains("elc"))
                    {
                        if (QUIET == false)
                        {
                            // This trims at the first underscore, so
                            // ".../FileRepository/tusb3410.inf_x86_1a2b" prints
                            // ".../FileRepository/tusb3410.inf". A path without an underscore
                            // makes Remove(-1) throw.
                            x = s.IndexOf("_");
                            Console.WriteLine("Found " + s.Remove(x) + "...");
                            Console.WriteLine("The ELC driver package is already installed");
                            Console.Write("\n");
                            Console.WriteLine("Hit ENTER to exit");
                            Console.ReadLine();
                        }
                        if (reg != null)
                            reg.Close();

                        return;
                    }
                }
                    

                if (QUIET == false)
                    Console.WriteLine("Trying to install the driver package");
                
                String PackageToInstall;

                if (x86)
                    PackageToInstall = i86package;
                else
                    PackageToInstall = amd64package;

                // The package is looked up relative to the current working directory.
                if (File.Exists(PackageToInstall) == true)
                {
                    ProcessStartInfo P =
                        new ProcessStartInfo(PackageToInstall, "");
                    P.UseShellExecute = false;
                    // The installer is started without waiting for it, so this program exits while
                    // it may still be running.
                    Process.Start(P);
                }
                else
                {
                    if (QUIET == false)
                        Console.WriteLine("Cannot find the driver package at /" + PackageToInstall);
                }

                if (QUIET == false)
                {
                    Console.WriteLine("");
                    Console.WriteLine("All done - hit ENTER to exit");
                    Console.ReadLine();
                }
            }
            catch (Exception ex)
            {
                if (QUIET == false)
                    Console.WriteLine(ex);
            }
        }
    }
}
