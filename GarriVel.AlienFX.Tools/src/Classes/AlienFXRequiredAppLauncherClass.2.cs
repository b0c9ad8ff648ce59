/*
 * Builds the list of two helper programs in the application's startup folder and hands it to
 * RequiredApplicationsLauncherApp to start. Each entry gets the full path, empty arguments and a
 * third value (2000 or 0). The list order puts the service controller first.
 */
using System.Collections.Generic;

using GarriVel.CommandCenter.Tools;
using GarriVel.CommandCenter.Tools.Classes;
using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools.Classes
{
    public static class AlienFXRequiredAppLauncherClass
    {
        #region Methods
        public static void LaunchRequiredApplication()
        {
            RequiredApplicationsLauncherApp app = new RequiredApplicationsLauncherApp(getRequiredApplications());
            app.LaunchApplications();
        }

        static List<RequiredAppArgs> getRequiredApplications()
        {
            List<RequiredAppArgs> apps = new List<RequiredAppArgs>();
            // A trailing backslash is added so each file name joins into a full path.
            string startupPath = ApplicationSettings.StartupPath + "\\";
            apps.Add(new RequiredAppArgsClass(startupPath + "AWCCServiceController.exe", "", 2000));
            apps.Add(new RequiredAppArgsClass(startupPath + "DoorController.exe", "", 0));
            return apps;
        }
        #endregion
    }
}
