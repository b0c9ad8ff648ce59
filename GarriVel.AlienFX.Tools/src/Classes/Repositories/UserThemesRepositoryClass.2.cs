/*
 * Loads the user themes once, at construction, from UserThemesFinderClass into a name-to-path map.
 * Exist compares a full path against the stored paths, not the names. Later changes require a new
 * instance.
 */
using System.Collections.Generic;

namespace GarriVel.AlienFX.Tools.Classes.Repositories
{
    public class UserThemesRepositoryClass : ThemesRepository
    {
        #region Properties
        public Dictionary<string, string> Themes { get; private set; }
        #endregion

        #region Constructor
        public UserThemesRepositoryClass()
        {
            loadUserThemes();
        }
        #endregion

        #region Methods
        public bool Exist(string themeFullName)
        {
            return Themes.ContainsValue(themeFullName);
        }
        #endregion

        private void loadUserThemes()
        {
            Themes = new UserThemesFinderClass().GetExistingThemes();
        }
    }
}
