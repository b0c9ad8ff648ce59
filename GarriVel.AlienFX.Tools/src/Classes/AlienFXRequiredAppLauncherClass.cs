/*
 * Launches the helper programs the lighting tool needs. The list holds two executables from the
 * application's startup folder, each given an empty argument string and 0.
 * RequiredApplicationsLauncherApp then starts them.
 */
using System.Collections.Generic;
using GarriVel.CommandCenter.Tools;
using GarriVel.CommandCenter.Tools.Classes;

namespace GarriVel.AlienFX.Tools.Classes
{
    public static class AlienFXRequiredAppLauncherClass
    {
        public static void LaunchRequiredApplication()
        {
            var requiredApplicationsLauncherClass = new RequiredApplicationsLauncherApp(getRequiredApplications());
            requiredApplicationsLauncherClass.LaunchApplications();
        }

        private static List<RequiredAppArgs> getRequiredApplications()
        {
            var requiredApplications = new List<RequiredAppArgs>();
            // A backslash is appended so that a file name can be joined straight onto the folder
            // path.
            var appDirPath = ApplicationSettings.StartupPath + @"\";

            requiredApplications.Add(new RequiredAppArgsClass(appDirPath + "SOLRATRAServiceController.exe", "", 0));
            requiredApplications.Add(new RequiredAppArgsClass(appDirPath + "AlienFusionController.exe", "", 0));
            return requiredApplications;
        }
    }
}
