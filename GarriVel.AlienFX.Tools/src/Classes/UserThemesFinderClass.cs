/*
 * Lists the user's saved theme files as a dictionary from file name without extension to full
 * path. GetExistingThemes searches the user themes folder and its subfolders for .ath files, and
 * gives an empty result when the folder is missing. findSuitableName resolves clashes between
 * same-named files.
 */
using System.Collections.Generic;
using System.IO;

namespace GarriVel.AlienFX.Tools.Classes
{
    public class UserThemesFinderClass:UserThemesPathControllerClass,ThemesFinder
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
                        if(files.ContainsKey(fileName))
                        {
                            fileName = findSuitableName(fileName, files);
                        }
                        // This check guards the add, so a file whose suffixed name is still taken
                        // is left out rather than causing a duplicate-key exception.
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
            // Tries Name_1, Name_2 and so on up to Name_100, stopping at the first free one.
            while (numberOfTry < 100 && !validName)
            {
                newName = string.Format("{0}_{1}", fileName, ++numberOfTry);
                validName = !files.ContainsKey(newName);
            }
            if (!validName) return "";
            
            return newName;
        }
    }
}
