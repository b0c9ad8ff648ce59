/*
 * Lays out the LightFX configurator's contracts: result codes and application kinds, and small
 * interfaces to register, unregister and read an application's lighting configuration. A
 * COM-visible controller takes the same parameters as those interfaces. Loaders and serializers
 * handle images, configuration files and the registration list.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Media.Imaging;
using LightFXConfigurator.Classes.Data;
using LightFXConfigurator.Classes.Registration;

namespace LightFXConfigurator.Classes
{
    /// <summary>
    /// Native callers see the numbers, which follow the third-party results: success is 0.
    /// </summary>
    public enum LFX_Result
    {
        LFX_Success = 0,
        LFX_Failure = 1,
        LFX_Error_NoInit = 2,
        /// <summary>
        /// Values 3 and 4 have no member. A returned 5 must stay 5, so existing members are not to
        /// be renumbered.
        /// </summary>
        LFX_Error_BuffSize = 5
    }

    /// <summary>
    /// Stored by name in the registration list.
    /// </summary>
    public enum LFX_ApplicationType
    {
        /// <summary>
        /// Since the list stores the member's name, renaming a member changes what is written, and
        /// the new name no longer matches entries already stored.
        /// </summary>
        LFX_ApplicationType_Game,
        LFX_ApplicationType_App
    }

    public enum LFX_EventPosition
    {
        LFX_EventPosition_First,
        LFX_EventPosition_Next
    }

    public interface IAppFXData
    {
        string Name { get; set; }
        string OriginalConfigFile { get; set; }
        LFX_ApplicationType AppType { get; set; }
    }

    public interface IAppFXRegister
    {
        LFX_Result Register(string appName, string originalFileName, LFX_ApplicationType appType);
    }

    public interface IAppFXUnregister
    {
        LFX_Result Unregister(string appName);
    }

    public interface IAppFXConfigurationReader
    {
        LFX_Result GetUserConfigurationFilePath(string appName, out StringBuilder userConfigFilename, int userConfigFilenameSize);
        LFX_Result GetConfigurationEvent(string appName, int eventID, out uint[] colors, out uint colorCount);
        /// <summary>
        /// This overload finds the event by position rather than by id, and also returns the
        /// event's id and name. The controller exposes it as
        /// LFX_CONFIGURATOR_GetConfigurationEventAt.
        /// </summary>
        LFX_Result GetConfigurationEvent(string appName, LFX_EventPosition position, out int eventID, out StringBuilder eventName, int eventNameSize, out uint[] colors, out uint colorCount);
    }

    /// <summary>
    /// ComVisible(true) exposes this interface to COM clients. Its methods mirror IAppFXRegister,
    /// IAppFXUnregister and IAppFXConfigurationReader one for one. Initialize and Release are added
    /// and have no counterpart in those interfaces.
    /// </summary>
    [ComVisible(true)]
    public interface ILightFXConfigurationController
    {
        LFX_Result LFX_CONFIGURATOR_Initialize();
        LFX_Result LFX_CONFIGURATOR_Release();
        LFX_Result LFX_CONFIGURATOR_RegisterConfigurationFile(string appFXName, string configurationFileFullPath, LFX_ApplicationType appType);
        LFX_Result LFX_CONFIGURATOR_UnregisterConfigurationFile(string appFXName);
        LFX_Result LFX_CONFIGURATOR_GetUserConfigurationFilePath(string appName, out StringBuilder userConfigFilename, int userConfigFilenameSize);
        LFX_Result LFX_CONFIGURATOR_GetConfigurationEvent(string appName, int eventID, out uint[] colors, out uint colorCount);
        LFX_Result LFX_CONFIGURATOR_GetConfigurationEventAt(string appName, LFX_EventPosition position, out int eventID, out StringBuilder eventName, int eventNameSize, out uint[] colors, out uint colorCount);
    }

    public interface IImageLoader
    {
        BitmapImage FromFile(string fileName);
        BitmapImage FromBuffer(byte[] buffer);
    }

    public interface IConfigFileSerializer
    {
        bool Serialize(AppFXConfiguration config, string fileName);
    }

    public interface IConfigFileListSerializer
    {
        /// <summary>
        /// The list serializer and deserializer work on the concrete AppFXData, not on IAppFXData.
        /// </summary>
        bool Serialize(List<AppFXData> list, string fileName);
    }

    public interface IConfigFileDeserializer
    {
        AppFXConfiguration Deserialize(string fileName);
    }

    public interface IConfigFileListDeserializer
    {
        List<AppFXData> Deserialize(string fileName);
    }

    public interface IConfigFileCopier
    {
        bool CopyToUserFolder(string appName, string originalFileName, bool force);
    }
}
