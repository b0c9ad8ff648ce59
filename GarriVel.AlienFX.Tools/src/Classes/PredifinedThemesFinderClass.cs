/*
 * Collects the predefined theme files, keyed by file name without extension, with full paths as
 * values. GetExistingThemes scans the themes folder and all its subfolders for the theme
 * extension, and returns an empty dictionary if the folder is missing. When two files share a
 * name, findSuitableName gives the later one a numbered suffix.
 */
using System.Collections.Generic;
using System.IO;

namespace GarriVel.AlienFX.Tools.Classes
{
    public class PredifinedThemesFinderClass : PredifinedThemesPathControllerClass, ThemesFinder
     {
        #region ThemesFinder Members

        public Dictionary<string, string> GetExistingThemes()
        {
            Dictionary<string, string> files = new Dictionary<string, string>();

            if (Directory.Exists(ThemesPath))
            {
                var fileList = Directory.GetFiles(ThemesPath, string.Format(@"*.{0}",EXTENSION), SearchOption.AllDirectories);
                foreach (var file in fileList)
                {
                    string fileName = Path.GetFileNameWithoutExtension(file);
                    if(!string.IsNullOrEmpty(fileName))
                    {
                        // Same-named files in different subfolders are renamed: the second Blue
                        // becomes Blue_1 and the third becomes Blue_2.
                        if(files.ContainsKey(fileName))
                        {
                            fileName = findSuitableName(fileName, files);
                        }
                        if(!files.ContainsKey(fileName))
                        {
                            files.Add(fileName, file);
                        }
                    }
                }
            }
            return files;
        }

        #endregion

        private string findSuitableName(string fileName, Dictionary<string, string> files)
        {
            string newName = "";
            int numberOfTry = 0;
            bool validName = false;
            while (numberOfTry < 100 && !validName)
            {
                newName = string.Format("{0}_{1}", fileName, ++numberOfTry);
                validName = !files.ContainsKey(newName);
            }
            // Once Name_1 through Name_100 are all taken, it gives up and returns an empty string.
            if (!validName) return "";
            
            return newName;
        }
    }
}
