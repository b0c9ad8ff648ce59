/*
 * Holds the predefined themes found on disk, loaded once when the repository is built. Exist
 * matches a full file path against the stored values, not against a theme name.
 */
using System.Collections.Generic;

namespace GarriVel.AlienFX.Tools.Classes.Repositories
{
    public class PredifinedThemesRepositoryClass : ThemesRepository
    {
        public Dictionary<string, string> Themes { get; private set; }

        public PredifinedThemesRepositoryClass()
        {
            loadPredifinedThemes();
        }

        public bool Exist(string themeFullName)
        {
            return Themes.ContainsValue(themeFullName);
        }

        private void loadPredifinedThemes()
        {
            Themes = new PredifinedThemesFinderClass().GetExistingThemes();
        }
    }
}
