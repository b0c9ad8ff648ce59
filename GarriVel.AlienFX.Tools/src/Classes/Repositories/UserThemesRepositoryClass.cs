/*
 * Holds the user's saved themes, scanned from disk once in the constructor, so files added later
 * need a new instance. Exist compares a full file path against the stored paths.
 */
using System.Collections.Generic;

namespace GarriVel.AlienFX.Tools.Classes.Repositories
{
    public class UserThemesRepositoryClass : ThemesRepository
    {
        public Dictionary<string, string> Themes { get; private set; }

        public UserThemesRepositoryClass()
        {
            loadUserThemes();
        }

        public bool Exist(string themeFullName)
        {
            return Themes.ContainsValue(themeFullName);
        }

        private void loadUserThemes()
        {
            Themes = new UserThemesFinderClass().GetExistingThemes();
        } 
    }
}
