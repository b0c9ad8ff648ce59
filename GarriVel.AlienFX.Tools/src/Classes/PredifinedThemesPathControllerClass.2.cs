/*
 * Provides the predefined themes folder under the application's startup path and the theme file
 * extension that subclasses use to search for theme files.
 */
namespace GarriVel.AlienFX.Tools.Classes
{
    public class PredifinedThemesPathControllerClass : PathController
    {
        private const string FOLDER_NAME = "Predefined Themes";
        protected const string EXTENSION = "apt";
             
        public string ThemesPath
        {
            get
            {
                // Built on every read from the startup path, e.g. {startup}\Predefined Themes.
                return string.Format(@"{0}\{1}", ApplicationSettings.StartupPath, FOLDER_NAME);
            }
        }
    }
}
