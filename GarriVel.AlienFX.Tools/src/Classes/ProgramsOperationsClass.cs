/*
 * Starts an external program only when no process with the configured name is already running,
 * either without waiting or waiting until it exits. The properties can only be set by callers, and
 * start failures are swallowed.
 */
using System;
using System.Diagnostics;
namespace GarriVel.AlienFX.Tools.Classes
{
    public class ProgramsOperationsClass : ProgramsOperations
    {
        public string ProgramNameInTaskManager { private get; set; }
        public string FullPathProgramName { private get; set; }
        public string Arguments { private get; set; }

        public bool IsProgramRunning()
        {
            // GetProcessesByName matches the process name without a path or the .exe extension.
            var processList = Process.GetProcessesByName(ProgramNameInTaskManager);
            return processList.Length != 0;
        }

        public void RunProgram()
        {
            if (IsProgramRunning()) return;

            try
            {
               Process.Start(FullPathProgramName, Arguments);
            }
            catch(Exception)
            {
            }
        }

        public void RunProgramAndWait()
        {
            if(IsProgramRunning()) return;

            try
            {
                var startInfo = new ProcessStartInfo { FileName = FullPathProgramName, Arguments = Arguments };
                var process = new Process { StartInfo = startInfo};
                process.Start();
                // Blocks the calling thread until the started program exits.
                process.WaitForExit();
            }
            catch (Exception)
            {
            }
        }
    }
}
