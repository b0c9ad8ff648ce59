/*
 * Scans ThemesPath and its subfolders for files with the theme extension. It maps each display
 * name, which is the file name without extension, to the full path. A name already taken by a file
 * in another folder gets a numeric suffix from findSuitableName. Files whose name part is empty
 * are skipped, and a missing folder gives an empty dictionary.
 */
using System.Collections.Generic;
using System.IO;

namespace GarriVel.AlienFX.Tools.Classes
{
    public class PredifinedThemesFinderClass : PredifinedThemesPathControllerClass, ThemesFinder
    {
        public Dictionary<string, string> GetExistingThemes()
        {
            var themes = new Dictionary<string, string>();

            if (Directory.Exists(ThemesPath))
            {
                string[] filePaths = Directory.GetFiles(ThemesPath, string.Format("*.{0}", EXTENSION), SearchOption.AllDirectories);

                foreach (string filePath in filePaths)
                {
                    string fileName = Path.GetFileNameWithoutExtension(filePath);

                    if (string.IsNullOrEmpty(fileName))
                    {
                        continue;
                    }

                    // Duplicate names get a suffix: a second "Blue" becomes "Blue_1", and a third
                    // becomes "Blue_2".
                    if (themes.ContainsKey(fileName))
                    {
                        fileName = findSuitableName(fileName, themes);
                    }

                    // Checked again because the name returned by findSuitableName might already be
                    // a key.
                    if (!themes.ContainsKey(fileName))
                    {
                        themes.Add(fileName, filePath);
                    }
                }
            }

            return themes;
        }

        string findSuitableName(string fileName, Dictionary<string,string> files)
        {
            string newFileName = "";

            int iteration = 0;

            bool hasNewName = false;
            // Tries suffixes 1 through 100 in order and stops at the first one not present.
            while (iteration < 100 && hasNewName == false)
            {
                newFileName = string.Format("{0}_{1}", fileName, ++iteration);
                hasNewName = !files.ContainsKey(newFileName);
            }

            if (hasNewName == false)
            {
                // An empty name is returned when all 100 suffixed names are taken.
                return "";
            }
            
            return newFileName;
        }
        
    }
}
