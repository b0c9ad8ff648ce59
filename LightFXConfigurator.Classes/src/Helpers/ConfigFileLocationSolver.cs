/*
 * Maps an application name to its folder under Documents\AlienFX\AppFX, and an original file to
 * its copy there. Names that resolve outside that folder are refused with an ArgumentException.
 */
using System;
using System.IO;

namespace LightFXConfigurator.Classes.Helpers
{
    public static class ConfigFileLocationSolver
    {
        public static string GetUserFilePath(string appFXName)
        {
            string userPath = string.Format("{0}\\AlienFX\\AppFX\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), appFXName);

            // The trailing separator keeps a sibling folder such as "AppFXOld" from passing the
            // prefix test. A name like "..\Other" resolves to "...\AlienFX\Other" and throws.
            string basePath = Path.GetFullPath(string.Format("{0}\\AlienFX\\AppFX", Environment.GetFolderPath(Environment.SpecialFolder.Personal))).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(userPath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("The application name does not denote a folder inside the user AppFX folder.", "appFXName");

            return userPath;
        }

        public static string GetUserFileName(string appFX, string originalFileName)
        {
            // Only the file name of the original is kept. For example, app "Game" with
            // "C:\Games\fx.xml" gives "Documents\AlienFX\AppFX\Game\fx.xml".
            return string.Format("{0}\\{1}", GetUserFilePath(appFX), Path.GetFileName(originalFileName));
        }
    }
}
