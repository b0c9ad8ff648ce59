using System.Collections.Generic;
using System.IO;
using LightFXConfigurator.Classes.Serialization;
using LightFXConfigurator.Classes.Helpers;

namespace LightFXConfigurator.Classes.Registration
{
    public class AppFXRegister : AppFXsRegistrationFolderLocation, IAppFXRegister
    {
        #region IAppFXRegister Members

        /// <summary>
        /// A name that is already registered returns success without changing the stored original
        /// path or the type.
        /// </summary>
        public LFX_Result Register(string appName, string originalFileName, LFX_ApplicationType appType)
        {
            try
            {
                return registerApp(appName, originalFileName, appType) ? LFX_Result.LFX_Success : LFX_Result.LFX_Failure;
            }
            catch { }

            return LFX_Result.LFX_Failure;
        }

        #endregion

        private bool registerApp(string appName, string originalFileName, LFX_ApplicationType appType)
        {
            try
            {
                //check for null list
                List<AppFXData> appFXListFile = new ConfigFileListDeserializer().Deserialize(AppFXListFile);
                // A missing list is treated as empty. One that is there but cannot be read fails
                // the registration, so the other applications' entries are not overwritten.
                if (null == appFXListFile)
                {
                    if (File.Exists(AppFXListFile))
                        return false;
                    appFXListFile = new List<AppFXData>();
                }

                //first check: look for the appName in ListFile
                if (appFXListFile.Find(x => x.Name == appName) != null)
                    return true;

                //second check: create a copy of the configuration file
                if (!createAConfigFileCopy(appName, originalFileName))
                    return false;

                //third check: add an entry to list file
                appFXListFile.Add(new AppFXData(appName, originalFileName, appType));

                ConfigFileListSerializer serializer = new ConfigFileListSerializer();
                return serializer.Serialize(appFXListFile, AppFXListFile);

            }
            catch { }

            return false;
        }


        /// <summary>
        /// The copy is forced, so re-registering after an unregister resets the user copy to the
        /// original.
        /// </summary>
        private bool createAConfigFileCopy(string appName, string originalFileName)
        {
            ConfigFileCopier copier = new ConfigFileCopier();
            return copier.CopyToUserFolder(appName, originalFileName, true);
        }
        
    }
}
