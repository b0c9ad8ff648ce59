/*
 * Removes an application's entry from the registration list, then deletes its per-user folder.
 */
using System.Collections.Generic;
using LightFXConfigurator.Classes.Serialization;
using LightFXConfigurator.Classes.Helpers;
using System.IO;

namespace LightFXConfigurator.Classes.Registration
{
    public class AppFXUnregister : AppFXsRegistrationFolderLocation, IAppFXUnregister
    {
        #region IAppFXUnregister Members

        public LFX_Result Unregister(string appName)
        {
            try
            {
                if (!unregisterApp(appName))
                    return LFX_Result.LFX_Failure;

                // The list has already been rewritten at this point. If the folder delete throws,
                // LFX_Failure is returned although the entry is gone.
                string userFilePath = ConfigFileLocationSolver.GetUserFilePath(appName);
                if (Directory.Exists(userFilePath))
                    Directory.Delete(userFilePath, true);

               
                return LFX_Result.LFX_Success;
            }
            catch { }

            return LFX_Result.LFX_Failure;

        }

        #endregion

        private bool unregisterApp(string appName)
        {
            try
            {
                //check for null list
                List<AppFXData> appFXListFile = new ConfigFileListDeserializer().Deserialize(AppFXListFile);
                // A missing or unreadable list counts as nothing to remove, so Unregister still
                // deletes the folder.
                if (appFXListFile == null)
                    return true;

                // Removes every entry with that exact name. If none match, the list is written
                // back unchanged.
                appFXListFile.RemoveAll(x => x.Name == appName);

                ConfigFileListSerializer sr = new ConfigFileListSerializer();
                return sr.Serialize(appFXListFile, AppFXListFile);
            }
            catch
            {
            }

            return false;
        }
    }
}
