/*
 * Answers configuration queries for a registered application. It looks up the application's
 * original configuration file in the registration list and maps it to the per-user copy under the
 * user's documents. It then deserializes that copy and returns event colors, either by event ID or
 * by walking the events in order. The list file is read again on every call, while the parsed
 * configuration is cached in appFXConfig with lastApp and reused for repeated questions about the
 * same application. lastEventIndex is the cursor for the position-based query; each new parse
 * resets it, so switching applications restarts the walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using LightFXConfigurator.Classes.Serialization;
using LightFXConfigurator.Classes.Registration;
using LightFXConfigurator.Classes.Helpers;

namespace LightFXConfigurator.Classes.Data
{
    public class AppFXConfigurationReader : AppFXsRegistrationFolderLocation, IAppFXConfigurationReader
    {
        /// <summary>
        /// Assigned by readOriginalConfigFileFromList on every lookup.
        /// </summary>
        private List<AppFXData> appFXListFile;
        /// <summary>
        /// Cache of the last parsed configuration, reused only while lastApp matches the requested
        /// name.
        /// </summary>
        private AppFXConfiguration appFXConfig;
        private string lastApp;
        /// <summary>
        /// Index of the last event handed out by the position-based query. -1 means none yet, so
        /// the next step lands on 0.
        /// </summary>
        private int lastEventIndex = -1;

        #region IAppFXConfigurationReader Members

        public LFX_Result GetUserConfigurationFilePath(string appName, out System.Text.StringBuilder userConfigFilename, int userConfigFilenameSize)
        {
            // Assigned first so the out parameter holds an empty builder on every failure path.
            userConfigFilename = new System.Text.StringBuilder("");

            try
            {
                string originalFile = readOriginalConfigFileFromList(appName);
                if (string.IsNullOrEmpty(originalFile))
                    return LFX_Result.LFX_Failure;

                string userFile = ConfigFileLocationSolver.GetUserFileName(appName, originalFile);
                // The path length is checked before any copy is made. For example, a 60-character
                // path with a size of 50 returns LFX_Error_BuffSize and leaves the user folder
                // untouched.
                if (userConfigFilenameSize < userFile.Length)
                    return LFX_Result.LFX_Error_BuffSize;

                // A missing user copy is created from the original; an existing one is kept with
                // its edits.
                if (!File.Exists(userFile))
                    if (!createAConfigFileCopy(appName, originalFile))
                        return LFX_Result.LFX_Failure;

                userConfigFilename = new System.Text.StringBuilder(userFile);
                return LFX_Result.LFX_Success;
            }
            catch { }

            return LFX_Result.LFX_Failure;
        }

        public LFX_Result GetConfigurationEvent(string appName, int eventID, out uint[] colors, out uint colorCount)
        {
            return GetConfigurationEvent(appName, eventID, out colors, out colorCount, false);
        }

        public LFX_Result GetConfigurationEvent(string appName, int eventID, out uint[] colors, out uint colorCount, bool loadFromOriginal)
        {
            colors = null;
            colorCount = 0;
            try
            {
                string originalFile = readOriginalConfigFileFromList(appName);
                if (string.IsNullOrEmpty(originalFile))
                    return LFX_Result.LFX_Failure;

                if (!readAppFXConfigFile(appName, originalFile, loadFromOriginal))
                    return LFX_Result.LFX_Failure;

                // If several events share the ID, the first one in file order is used.
                var evt = appFXConfig.Events.FirstOrDefault(x => x.ID == eventID);
                if (evt == null)
                    return LFX_Result.LFX_Failure;

                // Values are returned in collection order. An event with no colors succeeds with
                // an empty array and a count of 0.
                colors = evt.Colors.Select(x => x.Value).ToArray<uint>();
                colorCount = (uint)colors.Length;

                return LFX_Result.LFX_Success;
            }
            catch { }
            return LFX_Result.LFX_Failure;
        }

        public LFX_Result GetConfigurationEvent(string appName, LFX_EventPosition position, out int eventID, out System.Text.StringBuilder eventName, int eventNameSize, out uint[] colors, out uint colorCount)
        {
            return GetConfigurationEvent(appName, position, out eventID, out eventName, eventNameSize, out colors, out colorCount, false);
        }

        public LFX_Result GetConfigurationEvent(string appName, LFX_EventPosition position, out int eventID, out System.Text.StringBuilder eventName, int eventNameSize, out uint[] colors, out uint colorCount, bool loadFromOriginal)
        {
            eventID = 0;
            eventName = new System.Text.StringBuilder("");
            colors = null;
            colorCount = 0;

            try
            {
                string originalFile = readOriginalConfigFileFromList(appName);
                if (string.IsNullOrEmpty(originalFile))
                    return LFX_Result.LFX_Failure;

                if (!readAppFXConfigFile(appName, originalFile, loadFromOriginal))
                    return LFX_Result.LFX_Failure;

                // First rewinds the cursor; any other position steps to the next event. With three
                // events, First returns index 0 and two more calls return 1 and 2. The fourth call
                // fails with the cursor past the end, and later calls keep failing until First is
                // passed again.
                if (position == LFX_EventPosition.LFX_EventPosition_First)
                    lastEventIndex = -1;

                lastEventIndex++;
                if (lastEventIndex >= appFXConfig.Events.Count)
                    return LFX_Result.LFX_Failure;

                var evt = appFXConfig.Events[lastEventIndex];
                eventID = evt.ID;
                // eventID is already set when the name does not fit, and the cursor steps back, so
                // a retry with a larger buffer and a non-First position returns the same event.
                if (evt.EventName.Length > eventNameSize)
                {
                    lastEventIndex--;
                    return LFX_Result.LFX_Error_BuffSize;
                }

                eventName = new System.Text.StringBuilder(evt.EventName);
                colors = evt.Colors.Select(x => x.Value).ToArray<uint>();
                colorCount = (uint)colors.Length;

                return LFX_Result.LFX_Success;

            }
            catch { }
            return LFX_Result.LFX_Failure;
        }

        #endregion

        /// <summary>
        /// Returns the registered original file for appName. It returns an empty string when the
        /// list is missing or unreadable or has no entry. Names are compared case-sensitively.
        /// </summary>
        private string readOriginalConfigFileFromList(string appName)
        {
            appFXListFile = new ConfigFileListDeserializer().Deserialize(AppFXListFile);
            if (appFXListFile == null)
                return "";

            AppFXData item = appFXListFile.Find(x => x.Name == appName);
            if (item != null)
                return item.OriginalConfigFile;

            return "";
        }

        /// <summary>
        /// An existing user copy is kept, so the user's changes are what is read.
        /// </summary>
        private bool createAConfigFileCopy(string appName, string originalFileName)
        {
            ConfigFileCopier cfc = new ConfigFileCopier();
            return cfc.CopyToUserFolder(appName, originalFileName, false);
        }

        /// <summary>
        /// Fills appFXConfig or keeps the cached one. It returns false when the chosen file is
        /// missing, the copy step fails or parsing fails.
        /// </summary>
        private bool readAppFXConfigFile(string appName, string originalConfigFile, bool loadFromOriginal)
        {
            // The cache is used only for the same application, an already parsed configuration and
            // a read of the user copy. loadFromOriginal always forces a fresh parse.
            if (appName == lastApp && appFXConfig != null && !loadFromOriginal)
                return true;

            // For the user copy, the existence check below requires the copy to exist already, and
            // the following copy call, with force off, leaves it untouched.
            string fileName = loadFromOriginal ? originalConfigFile : ConfigFileLocationSolver.GetUserFileName(appName, originalConfigFile);
            //check if the fie exists
            if (!File.Exists(fileName))
                return false;

            //try to create a configuration file copy
            if (!loadFromOriginal)
                if (!createAConfigFileCopy(appName, originalConfigFile))
                    return false;

            //try to read configuration from file
            appFXConfig = new ConfigFileDeserializer().Deserialize(fileName);
            // A successful parse resets the event cursor. A failed parse leaves appFXConfig null,
            // so the next call cannot use the cache, and neither can one after a read of the
            // original.
            if (appFXConfig != null)
            {
                lastApp = loadFromOriginal ? null : appName;
                lastEventIndex = -1;
            }

            return (appFXConfig != null);
        }

    }
}
