/*
 * Supplies the location and file extension of predefined themes: a Predefined Themes folder under
 * the application's startup path, searched for .apt files.
 */
namespace GarriVel.AlienFX.Tools.Classes
{
    public class PredifinedThemesPathControllerClass: PathController
    {
        private const string FOLDER_NAME = @"Predefined Themes";
        protected const string EXTENSION = "apt";

        #region Properties
        public string ThemesPath
        {
            get { return string.Format(@"{0}\{1}", ApplicationSettings.StartupPath, FOLDER_NAME); }
        }
        #endregion 
    }
}
