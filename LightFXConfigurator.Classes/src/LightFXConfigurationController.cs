/*
 * Exposes the configuration services to COM callers and lists the registry hive names.
 * LightFXConfigurationController needs LFX_CONFIGURATOR_Initialize first, which creates one
 * register, one unregister and one reader. Until then, or after LFX_CONFIGURATOR_Release, every
 * other call returns LFX_Error_NoInit. Each call forwards to the matching service and passes its
 * LFX_Result back. The single reader keeps the cached configuration and the event cursor between
 * calls, so calling Initialize again starts them afresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using LightFXConfigurator.Classes.Factories;

namespace LightFXConfigurator.Classes
{
    public static class RegistryKeysProvider
    {
        /// <summary>
        /// Returns the names of the RegistryHive values, such as "LocalMachine", the default of
        /// AppFXConfiguration.Key.
        /// </summary>
        public static List<string> GetRegistryKeys()
        {
            string[] keys = Enum.GetNames(typeof(Microsoft.Win32.RegistryHive));

            return keys.ToList<string>();
        }
    }

    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [Guid("B17D73E3-0895-488F-9380-BDC8F82F2E25")]
    [ComVisible(true)]
    public class LightFXConfigurationController : ILightFXConfigurationController
    {
        IAppFXRegister appRegister = null;
        IAppFXUnregister appUnregister = null;
        IAppFXConfigurationReader appConfigReader = null;

        #region ILightFXConfigurationController Members

        /// <summary>
        /// Replaces any services from an earlier call, and returns LFX_Failure if creating them
        /// throws.
        /// </summary>
        public LFX_Result LFX_CONFIGURATOR_Initialize()
        {
            try
            {
                appRegister = Factory.CreateNewAppFXRegister();
                appUnregister = Factory.CreateNewAppFXUnregister();
                appConfigReader = Factory.CreateNewAppFXConfigurationReader();
                return LFX_Result.LFX_Success;
            }
            catch { }

            return LFX_Result.LFX_Failure;
        }

        /// <summary>
        /// Only drops the references, and succeeds even if Initialize was never called.
        /// </summary>
        public LFX_Result LFX_CONFIGURATOR_Release()
        {
            appRegister = null;
            appUnregister = null;
            appConfigReader = null;
            return LFX_Result.LFX_Success;
        }

        public LFX_Result LFX_CONFIGURATOR_RegisterConfigurationFile(string appFXName, string configurationFileFullPath, LFX_ApplicationType appType)
        {
            if (appRegister != null)
                return appRegister.Register(appFXName, configurationFileFullPath, appType);

            return LFX_Result.LFX_Error_NoInit;
        }

        public LFX_Result LFX_CONFIGURATOR_UnregisterConfigurationFile(string appFXName)
        {
            if (appUnregister != null)
                return appUnregister.Unregister(appFXName);

            return LFX_Result.LFX_Error_NoInit;
        }

        public LFX_Result LFX_CONFIGURATOR_GetUserConfigurationFilePath(string appName, out StringBuilder userConfigFilename, int userConfigFilenameSize)
        {
            // Out parameters here and in the two methods below are assigned before the init check,
            // so a caller receives defined values even on LFX_Error_NoInit.
            userConfigFilename = new StringBuilder("");

            if (appConfigReader != null)
                return appConfigReader.GetUserConfigurationFilePath(appName, out userConfigFilename, userConfigFilenameSize);

            return LFX_Result.LFX_Error_NoInit;
        }

        public LFX_Result LFX_CONFIGURATOR_GetConfigurationEvent(string appName, int eventID, out uint[] colors, out uint colorCount)
        {
            colors = null;
            colorCount = 0;

            if (appConfigReader != null)
                return appConfigReader.GetConfigurationEvent(appName, eventID, out colors, out colorCount);

            return LFX_Result.LFX_Error_NoInit;
        }

        /// <summary>
        /// Walks the events in order through the reader's cursor; pass LFX_EventPosition_First to
        /// restart.
        /// </summary>
        public LFX_Result LFX_CONFIGURATOR_GetConfigurationEventAt(string appName, LFX_EventPosition position, out int eventID, out StringBuilder eventName, int eventNameSize, out uint[] colors, out uint colorCount)
        {
            eventID = 0;
            colors = null;
            colorCount = 0;
            eventName = new StringBuilder("");

            if (appConfigReader != null)
                return appConfigReader.GetConfigurationEvent(appName, position, out eventID, out eventName, eventNameSize, out colors, out colorCount);

            return LFX_Result.LFX_Error_NoInit;
        }

        #endregion
    }
}
