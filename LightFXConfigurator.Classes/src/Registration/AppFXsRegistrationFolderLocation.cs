/*
 * Gives the registration, unregistration and reader classes one shared path to the registration
 * list under the common application data folder.
 */
using System;

namespace LightFXConfigurator.Classes.Registration
{
    public abstract class AppFXsRegistrationFolderLocation
    {
        protected readonly string AppFXListFile =
            String.Format(
                "{0}\\Cyberel\\CommandCenter\\AlienFX\\AppFX\\RegisteredApps.xml",
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData));
    }
}
