/*
 * Builds where usage log files live: a fixed two-level folder under the user's Personal
 * (Documents) folder, joined with the platform's directory separator, along with the extension and
 * file-name pattern for files placed there.
 */
namespace UsageTacking.Domain.Classes.Helpers
{
    using System;
    using System.Globalization;
    using System.IO;

    public static class LogsPathProvider
    {
        public const string EXTENSION = "log";

        public const string FILENAME_FORMAT = "{0}.log";

        private static readonly string FOLDER_NAME = "SOLRATRA" + Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture) + "Logs";

        public static string LogPath
        {
            get
            {
                return $"{Environment.GetFolderPath(Environment.SpecialFolder.Personal)}{Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture)}{FOLDER_NAME}";
            }
        }
    }
}
