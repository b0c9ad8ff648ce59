/*
 * Points user themes at an AlienFX\Themes folder inside the current user's Personal (Documents)
 * folder, with .ath as the theme file extension.
 */
using System;

namespace GarriVel.AlienFX.Tools.Classes
{
    public class UserThemesPathControllerClass: PathController
    {
        private const string FOLDER_NAME = @"AlienFX\Themes";
        protected const string EXTENSION = "ath";

        #region Properties
        public string ThemesPath
        {
            get 
            {
                return string.Format(@"{0}\{1}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), FOLDER_NAME);
            }
        }
        #endregion 
    }
}
