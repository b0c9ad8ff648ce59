/*
 * Wraps a program-operations helper set up for the tester executable in the startup folder, so
 * callers can check whether it is running and start it with a fixed set of arguments.
 */
namespace GarriVel.AlienFX.Tools.Classes
{
    public class TesterOperationsClass : TesterOperations
    {
        private readonly ProgramsOperations operations;

        public TesterOperationsClass()
        {
            operations = new ProgramsOperationsClass {
                ProgramNameInTaskManager = "CyberelAlienFXTester", 
                FullPathProgramName = ApplicationSettings.StartupPath + "\\CyberelAlienFXTester.exe", 
                Arguments = "/factory /force /nocheck"
            };
        }

        public bool IsTesterRunning()
        {
            return operations.IsProgramRunning();
        }

        public void RunTester()
        {
            operations.RunProgramAndWait();
        }
    }
}
