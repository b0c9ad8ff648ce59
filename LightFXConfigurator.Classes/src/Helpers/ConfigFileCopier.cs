/*
 * Copies an application's original configuration file into its per-user folder, creating the
 * folder as needed.
 */
using System.IO;

namespace LightFXConfigurator.Classes.Helpers
{
    public class ConfigFileCopier : IConfigFileCopier
    {
        #region IConfigFileCopier Members

        /// <summary>
        /// Returns false when the original is missing or any step throws, including the
        /// ArgumentException for an app name outside the user folder. With force off, an existing
        /// user copy is left as it is and counts as success.
        /// </summary>
        public bool CopyToUserFolder(string appName, string originalFileName, bool force)
        {
            if (!File.Exists(originalFileName))
                return false;

            try
            {
                string userFileName = ConfigFileLocationSolver.GetUserFileName(appName, originalFileName);

                if (!force)
                    if (File.Exists(userFileName))
                        return true;

                Directory.CreateDirectory(Path.GetDirectoryName(userFileName));
                File.Copy(originalFileName, userFileName, true);
                // Clears attributes such as read-only that File.Copy carries over from the
                // original, so the user copy can be written later.
                File.SetAttributes(userFileName, FileAttributes.Normal);

                return true;
            }
            catch { }

            return false;
        }

        #endregion
    }
}
