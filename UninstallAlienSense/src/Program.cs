using System;
using Diagnostics = System.Diagnostics;
using IO = System.IO;
using Microsoft.Win32;

namespace UninstallAlienSense {
    class Program {
        static void Main(string[] args) 
        {
            try
            {
                String input = "";
                foreach (String s in args)
                    input = input + " " + s;
                string trimmed = input.Trim();
                string[] fields = trimmed.Split('#');
                // Takes the text after the first '#' and drops its first character, then ignores
                // any later '#' parts. For "x #C:\Torritix\" the path is "C:\Torritix\". With no '#',
                // fields[1] throws.
                string alienPath = fields[1].Substring(1);
                Diagnostics.ProcessStartInfo myinfo = new Diagnostics.ProcessStartInfo();
                // alienPath must end with a backslash, since "AlienSense\\" is appended directly.
                myinfo.FileName = String.Format("{0}AlienSense\\", alienPath) + "uninst-fastaccess.exe";
                myinfo.Arguments = "/S removeall";
                myinfo.CreateNoWindow = true;
                myinfo.WindowStyle = Diagnostics.ProcessWindowStyle.Hidden;
                Console.WriteLine(String.Format("Running: {0} {1}", myinfo.FileName, myinfo.Arguments));
                Diagnostics.Process proc = new Diagnostics.Process();
                proc.StartInfo = myinfo;
                proc.Start();
                // Blocks until the uninstaller exits. Any failure, including a missing file, is
                // swallowed below.
                proc.WaitForExit();
            }
            catch {
                // ignore
            }
        }
    }
}
